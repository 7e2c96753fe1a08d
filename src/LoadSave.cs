/*
 * Keeps a high-score table in an XML file named sav.lst inside the "Escapism" storage container.
 * SaveGame serialises a HighScoreData value and replaces any earlier file. LoadGame reads the file
 * back, or builds an empty table when no file exists. Both methods open and dispose the container
 * themselves, so the caller only supplies a StorageDevice.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Escapism
{
    public class LoadSave
    {
        [Serializable]
        public struct HighScoreData
        { 
            public uint[] Score; 
            public int Level;
            public string NameLevel;
            public string[] Name;
            public HighScoreData(int level, string namelev) 
            { 
                Score = new uint[10];
                Level = level;
                Name = new string[10];
                NameLevel = namelev;
            }
        }

        public static void SaveGame(StorageDevice storage, HighScoreData data) 
        { 
               using (StorageContainer container = storage.OpenContainer("Escapism")) 
            { 
                string filename = Path.Combine(container.Path, "sav.lst"); 
                // FileMode.Create truncates an existing file, so each save overwrites the whole
                // table.
                FileStream stream = File.Open(filename, FileMode.Create); 
                try 
                { 
                    // Convert the object to XML data and put it in the stream 
                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData)); 
                    serializer.Serialize(stream, data); 
                } 
                finally 
                { 
                    // Close the file 
                    stream.Close(); 
                } 
            } 
        }

        public static HighScoreData LoadGame(StorageDevice storage) 
        { 
            HighScoreData data;
            using (StorageContainer container = storage.OpenContainer("Escapism")) 
            { 
                string filename = Path.Combine(container.Path, "sav.lst"); 
                if (!File.Exists(filename)) 
                {
                    // The constructor already zeroes the scores and sets Level and NameLevel. The
                    // loop mainly replaces the null entries of Name with empty strings.
                    data = new HighScoreData(0, "");
                    data.Level = 0;
                    data.NameLevel = "";
                    for (int i = 0; i < data.Score.Length; i++)
                    {
                        data.Score[i] = 0;
                        data.Name[i] = "";
                    }
                } 
                else 
                { 
                    FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read); 
                    try    
                    { 
                        // Read the data from the file 
                        XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData)); 
                        // If the file is malformed, the serializer's exception passes to the
                        // caller after the finally block closes the stream.
                        data = (HighScoreData)serializer.Deserialize(stream); 
                    } 
                    finally 
                    { 
                        // Close the file 
                        stream.Close(); 
                    } 
                } return data; 
            } 
        }

    }
}
