/*
 * Plain serializable player record of name, character index, level and score; the three-argument
 * constructor leaves Score at zero.
 */
using FishNet.Serializing;

namespace Game.Loop
{
    [System.Serializable]
    public class GamePlayerData
    {
        public string Name;
        public int IndexCharacter;
        public int Level;
        public int Score;

        public GamePlayerData()
        {
        }

        public GamePlayerData(string name, int indexCharacter, int level)
        {
            Name = name;
            IndexCharacter = indexCharacter;
            Level = level;
        }
    }
}
