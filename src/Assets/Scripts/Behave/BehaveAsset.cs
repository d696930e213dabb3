/*
 * Stores a serialized byte blob, hidden from the inspector, and exposes it through IBehaveAsset;
 * Path always returns string.Empty.
 */
using UnityEngine;
using Behave.Assets;

[System.Serializable]
public class BehaveAsset : ScriptableObject, IBehaveAsset {
	
	[HideInInspector]
	public byte[] data;
	
	public byte[] Data {
		get {
			return data;
		}
		set {
			data = value;
		}
	}
	
	public string Path {
		get {
			return string.Empty;
		}
	}
}
