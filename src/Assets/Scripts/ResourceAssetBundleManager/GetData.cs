/*
 * Holds an integer use count paired with an asset name, both writable after construction.
 */
using UnityEngine;

[System.Serializable]
public class GetData
{
	public GetData(int num,string name)
	{
		UseNum = num;
		AstName = name;
	}
	public int    UseNum{get;set;}
	public string AstName{get;set;}
}
