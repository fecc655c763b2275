using UnityEngine;

// Destroys its game object after some time. Allows to destroy prefabs and spawned code elements which are not attached to any object.
[AddComponentMenu( "Scripts/Inne/LifeTime" )]
public class LifeTime : MonoBehaviour
{
    public float lifeTime;

    void Update()
    {
        // A value of zero or less never destroys the object; it stays until a positive lifetime is
        // set.
        if ( lifeTime > 0 )
        {
            lifeTime -= Time.deltaTime;
            if ( lifeTime <= 0 )
            {
                Destroy( gameObject );
            }
        }
    }

    public void SetLifeTime( float fLifeTime )
    {
        lifeTime = fLifeTime;
    }
}
