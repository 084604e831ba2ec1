/*
 * Holds a MonoBehaviour reference in the public mMono field and defines nothing else.
 */
using UnityEngine;

public class BaseObject 
{
    public MonoBehaviour mMono;
}
