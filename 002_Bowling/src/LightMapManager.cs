/*
 * Holds light-map texture sets, each listing the game modes it belongs to.
 */
using System;
using UnityEngine;

public class LightMapManager : MonoBehaviour {

    [Serializable]
    public class LightMaps {
        public Texture2D[] lightMapData;
        public GameModes[] gameModes;
    }

    public LightMaps[] maps;

    public void switchLightMapTo(GameModes mode) {
    }
}
