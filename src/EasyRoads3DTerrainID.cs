/*
 * Attaches a terrain identifier string to a GameObject as a public field.
 */
using UnityEngine;

public class EasyRoads3DTerrainID : MonoBehaviour {

	public string terrainid;
}
