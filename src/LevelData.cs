/*
 * Serialized asset that lists worlds, each with its level definitions. Level turns each definition
 * into runtime progress.
 */
using UnityEngine;
using System;

public class LevelData : ScriptableObject {

    public WorldDefinition[] worlds;

    [Serializable]
    public class WorldDefinition
    {
        public string name;
        public LevelDefinition[] levels;
    }

    [Serializable]
    public class LevelDefinition
    {
        public string id;
        public string name;
        public string scene;
        public MissionType missionType;
        public int[] missionTarget;
        /// <summary>
        /// Levels start locked unless the asset clears this flag, and a saved lock state overrides
        /// it.
        /// </summary>
        public bool locked = true;
    }

   
    public enum MissionType
    {
        Score,Fish,Animals,Rats,Pigeons,Dogs,Survive, AllFish, AllPigeons
    }

}
