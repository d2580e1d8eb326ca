using System;

namespace GameBase
{
    /// <summary>
    /// Create a stage switch event argument
    /// </summary>
    public sealed class StageTransactionArgs : EventArgs
    {
        /// <summary>
        /// Type of the stage to transition
        /// </summary>
        public enum TransactionTo
        {
            /// <summary>
            /// Go to the next stage on the stack
            /// </summary>
            Next,

            /// <summary>
            /// Go to the next stage on the stack without pushing this one to the stack
            /// </summary>
            NextWithoutPushThis,

            /// <summary>
            /// Go to the previous stage on the stack
            /// </summary>
            Previous
        }

        /// <summary>
        /// Create a new stage transition event argument
        /// </summary>
        /// <param name="stage">stage to go to</param>
        /// <param name="transactionType">transition to</param>
        public StageTransactionArgs(StageBase stage, TransactionTo transactionType)
        {
            // Both values are set only here, since the setters are protected and the class is
            // sealed. Handlers see a fixed stage and transition type for the life of the argument.
            // Stage may be null; nothing here checks it.
            Stage = stage;
            TransactionType = transactionType;
        }
        
        /// <summary>
        /// Stage to go to
        /// </summary>
        public StageBase Stage { get; protected set; }

        /// <summary>
        /// Type of the stage to transition
        /// </summary>
        public TransactionTo TransactionType { get; protected set; }
    }
}
