/*
 * Holds one raw byte array, with no other state or behavior.
 */
using UnityEngine;

public class ResBytes
{
	public ResBytes()
	{
	}
	
	public byte[] data{get;set;}
}
