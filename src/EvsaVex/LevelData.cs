/*
 * Saves and restores a level by XML-serializing a Datuma snapshot of the GameEngineClass held in
 * Parent. LoadLevel deserializes a file and writes the tiles, enemy slots and start location
 * straight into the engine, creating an EnemyClass for each occupied slot. SaveLevel builds a
 * fresh Datuma from the engine and writes it into the storage container named Levels.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace EvsaVex
{
    [Serializable]
    public class LevelData
    {
        public float PercentComplete;
        public string Default_File_Loc = "";
        public Datuma Level;
        public GameEngineClass Parent;


        public LevelData(GameEngineClass TheParent,string BlackLevelLoc)
        {
            Parent = TheParent;
            Default_File_Loc = BlackLevelLoc;
        }

        public void LoadLevel(string file, StorageDevice device)
        {
            // A null file name loads nothing and leaves the engine unchanged.
            if (file != null)
            {
                string path;
                StorageContainer container=null;
                if(device  != null)
                    container = device.OpenContainer("Levels");
                // The path is built from the title location, with backslashes turned into the
                // platform separator; the Levels container is opened only when a device is given
                // and is not part of this path.
                path = Path.Combine(StorageContainer.TitleLocation, file.Replace('\\', Path.DirectorySeparatorChar));
                // A missing file is skipped without notice, leaving the current level in place.
                if (File.Exists(path))
                {
                    FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read);
                    try
                    {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Datuma));
                        Level = new Datuma();
                        Level = (Datuma)serializer.Deserialize(stream);

                        // Walks the grid in the same order the Datuma constructor flattened it, so
                        // index i1 maps back to the same [z, x] cell; the saved arrays need at
                        // least _Max_Tile_Hoz * _Max_Tile_Ver entries.
                        int i1 = 0;
                        for (int z = 0; z < Parent._Max_Tile_Hoz; z++)
                        {
                            for (int x = 0; x < Parent._Max_Tile_Ver; x++)
                            {
                                Parent._Tiles[z, x]._Collected = Level.CollectedTiles[i1];
                                Parent._Tiles[z, x]._Type = Level.IdTiles[i1];
                                i1++;
                            }
                        }

                        Parent.EnemyPointer = Level.NumberOfEnemys;
                        for (int i = 0; i < Parent.EnemyPointer; i++)
                        {
                            // (-1, -1) is the marker that saving writes for an empty slot.
                            if (Level.EnemyStartLoc[i] != new Microsoft.Xna.Framework.Vector2(-1, -1))
                            {

                                // A stored id of 0 is replaced with 3 before the enemy is created.
                                if (Level.Enemys[i] == 0)
                                    Level.Enemys[i] = 3;
                                Parent.Enemys[i] = new EnemyClass(Parent, Level.Enemys[i], Parent.Parent.Content);
                                Parent.Level_Editor_Enemys_StartLoc[i] = Level.EnemyStartLoc[i];
                            }
                            else Parent.Enemys[i] = null;
                        }
                        Parent.StartLoc = Level.StartLoc;
                    }
                    finally
                    {
                        // Closes the stream even if deserializing or unpacking throws; the
                        // exception still propagates to the caller.
                        stream.Close();
                    }
                }
                if(device !=null)
                container.Dispose();
            }

        }


        

        public void SaveLevel(string file, StorageDevice device)
        {
            // Without a storage device nothing is saved.
            if (device == null) return;
            StorageContainer container = device.OpenContainer("Levels");
            string filePath = Path.Combine(container.Path, file);
            // Writes only when more than 204800 bytes are free; otherwise the container is
            // disposed and the call returns without saving and without reporting it.
            if (container.StorageDevice.FreeSpace > 204800)
            {

                // Create the file.
                FileStream stream = File.Open(filePath, FileMode.Create);
                try
                {
                    // The snapshot reflects the engine's state at the moment of saving.
                    Level = new Datuma(Parent);
                    XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                    serializer.Serialize(stream, Level);
                }
                finally
                {
                    stream.Close();
                }
            }
            container.Dispose();

        }
    }
}
