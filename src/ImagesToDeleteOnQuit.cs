/*
 * Pairs a name with a list of UI Image components; marked serializable so Unity can store both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ImagesToDeleteOnQuit
{
	public string name; 
	public List<Image> allImages = new List<Image>(); 
}
