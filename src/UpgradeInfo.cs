/*
 * Holds a list of upgrade entries, each with a description, a text price and an image, plus a
 * string-keyed preset dictionary, which Unity does not serialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeInfo : MonoBehaviour
{

	public List<Info> info = new List<Info> ();

	public Dictionary<string,Info> infoPresets = new Dictionary<string, UpgradeInfo.Info>();

    [System.Serializable]
    public class Info
    {
        public string desc;
        public string price;
		public Sprite image;

    }
}
