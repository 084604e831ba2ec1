/*
 * Delegate types for object-finished, error-kind and menu-close callbacks.
 */
using System;
using UnityEngine;
using JsonFx.Json;
using P31RestKit;

public delegate void EndEvent( UnityEngine.Object obj );
public delegate void ErrorEvent( int kind );
public delegate void CloseMenuEvent();
