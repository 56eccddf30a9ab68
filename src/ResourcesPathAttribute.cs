using UnityEngine;
using Brinonex;

/*
	Use this attribute to specify where given layout or manager
	should be loaded from.
*/
[System.AttributeUsage(System.AttributeTargets.Class)]
public class ResourcesPathAttribute : System.Attribute 
{
	/// <summary>
	/// Path relative to a Resources folder, without extension, as Resources.Load expects.
	/// </summary>
	public string path = string.Empty;
	public ResourcesPathAttribute(string path) 
	{
		this.path = path;
	}
}
