/*
 * Base for pooled objects. It caches its transform, and on return it stops all child particle
 * systems and hands itself to the play controller's pool.
 */
using UnityEngine;

public class csPoolObject : csEventReceiver
{
	public	int 		mID				= -1;
	
	public	Transform	mTransform;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	public virtual void ReturnObject()
	{	
		foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
		{
			p.Stop();
		}
		
		csPlayGameController.GetInstance().mObjectPoolController.ReturnObject( this );
	}
}
