/*
 * Forwards an action-end signal to the registered OnActionEndProcess delegate, if any.
 */
using UnityEngine;

public class Role : MonoBehaviour
{
	public delegate void deActionEndProcess();
	public deActionEndProcess OnActionEndProcess ;

	public void OnActionEnded ()
	{
		if( OnActionEndProcess != null  )
		{
			OnActionEndProcess();
		}
	}
}
