/*
 * Holds a MonoBehaviour reference in the public mMono field and defines nothing else.
 */
using UnityEngine;

public class BaseModel   {
	public MonoBehaviour mMono;
}
