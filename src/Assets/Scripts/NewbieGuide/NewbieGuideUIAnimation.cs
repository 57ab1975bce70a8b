/*
 * Scrolls this object's material texture continuously, lowering its offset by 0.5 units per
 * second.
 */
using UnityEngine;

public class NewbieGuideUIAnimation : MonoBehaviour {

	Material curMat;

	void InitiateData()
	{
		curMat = GetComponent<MeshRenderer>().material;
	}

	void Awake()
	{
		InitiateData();
	}
	
	// Update is called once per frame
	void Update () {
		curMat.mainTextureOffset -= Vector2.up * Time.deltaTime * 0.5f;
	}
}
