/*
 * Holds a level snapshot in the form written and read as XML. The constructor flattens the
 * engine's two-dimensional tile grid into parallel collected and type arrays and copies each enemy
 * slot's id and start location. LevelData.LoadLevel unpacks the same layout back into the engine.
 */
using System;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace EvsaVex
{
    [Serializable]
    public struct Datuma
    {
        public bool[] CollectedTiles;
        public byte[] IdTiles;
        public Vector2 StartLoc;
        public Vector2[] EnemyStartLoc;
        public byte[] Enemys;
        public byte NumberOfEnemys;

        public Datuma(GameEngineClass parent)
        {
            CollectedTiles = new bool[parent._Max_Tile_Hoz * parent._Max_Tile_Ver];
            IdTiles = new byte[parent._Max_Tile_Hoz * parent._Max_Tile_Ver];

            // i1 advances across the inner x loop, so cell [z, x] lands at index z * _Max_Tile_Ver
            // + x; loading must walk the grid in this same order.
            int i1 = 0;
            for (int z = 0; z < parent._Max_Tile_Hoz; z++)
            {
                for (int x = 0; x < parent._Max_Tile_Ver; x++)
                {
                    CollectedTiles[i1] = parent._Tiles[z, x]._Collected;
                    IdTiles[i1] = parent._Tiles[z, x]._Type;
                    i1++;
                }
            }

            EnemyStartLoc = new Vector2[(int)parent.EnemyPointer];
            Enemys = new byte[(int)parent.EnemyPointer];
            for (int i = 0; i < parent.EnemyPointer; i++)
            {
                // An empty slot is marked with start location (-1, -1) and keeps id 0; LoadLevel
                // turns that marker back into a null enemy.
                if (parent.Enemys[i] != null)
                {
                    EnemyStartLoc[i] = parent.Level_Editor_Enemys_StartLoc[i];
                    Enemys[i] = parent.Enemys[i]._Id;
                }
                else EnemyStartLoc[i] = new Vector2(-1, -1);
            }
            StartLoc = parent.StartLoc;
            NumberOfEnemys = parent.EnemyPointer;
        }
    }
}
