using UnityEngine;

/// <summary>
/// RedNode's Start and Update are private, so these are separate methods and change nothing.
/// </summary>
public class TitleRedNode : RedNode
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
