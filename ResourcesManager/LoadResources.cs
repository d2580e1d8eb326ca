/*
 * Loads game assets through a shared XNA ContentManager and opens audio files from a fixed folder
 * under the current working directory. Content must be set before Load is called, since Load
 * forwards to it.
 */
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace ResourcesManager
{
    public static class LoadResources
    {
        public static ContentManager Content { get; set; }

        
        public static T Load<T>(string fileName)
        {
            return Content.Load<T>(fileName);
        }

        public static Audio LoadAudioFromStream(string fileName, bool autoRun = true)
        {
            Audio sound = null;
            // The path is resolved against the current working directory, not the executable's
            // folder, and backslashes become the platform separator.
            var fullPath = (Directory.GetCurrentDirectory() + "\\ResourcesLibrary\\Audio\\" + fileName).Replace('\\', Path.DirectorySeparatorChar);
                	
            // A missing file throws instead of returning null.
            if (File.Exists(fullPath)) 
           		sound = new Audio(fullPath, autoRun);
            else
            	throw new Exception("File" + fullPath + " not found!");
            
            return sound;
        }
        

    }
}
