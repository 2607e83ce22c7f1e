/*
 * Extension helpers for Vector3 components, plus component checks on GameObject and a speed setter
 * for an Animation's default clip.
 */
using UnityEngine;

public static class Extensions {
    /// <summary>
    /// Vector3 is a struct, so these methods return a changed copy that the caller must assign
    /// back, e.g. transform.position = transform.position.SetPositionX(2).
    /// </summary>
    public static Vector3 SetPositionX ( this Vector3 t, float newX ){
        t = new Vector3(newX, t.y, t.z);
        return t;
    }
    public static Vector3 SetPositionY ( this Vector3 t, float newY ){
        t = new Vector3(t.x, newY, t.z);
        return t;
    }
    public static Vector3 SetPositionZ ( this Vector3 t, float newZ ){
        t = new Vector3(t.x, t.y, newZ);
        return t;
    }   
    /// <summary>
    /// Adds the argument as an offset: (1,2,3).TranslateX(4) gives (5,2,3).
    /// </summary>
    public static Vector3 TranslateX ( this Vector3 t, float newX ){
        t = new Vector3(t.x + newX, t.y, t.z);
        return t;
    }
    public static Vector3 TranslateY ( this Vector3 t, float newY ){
        t = new Vector3(t.x, t.y + newY, t.z);
        return t;
    }
    public static Vector3 TranslateZ ( this Vector3 t, float newZ ){
        t = new Vector3(t.x, t.y, t.z + newZ);
        return t;
    }
    public static float GetPositionX ( this Vector3 t){
        return t.x;
    }
    public static float GetPositionY ( this Vector3 t){
        return t.y;
    }
    public static float GetPositionZ ( this Vector3 t){
        return t.z;
    }
    public static bool HasRigidbody ( this GameObject gobj ){
        return gobj.GetComponent<Rigidbody>() != null;
    }
    public static bool HasAnimation ( this GameObject gobj ){
        return gobj.GetComponent<Animation>() != null;
    }
    /// <summary>
    /// Needs anim.clip to be set, since the animation state is looked up by that clip's name.
    /// </summary>
    public static void SetSpeed ( this Animation anim, float newSpeed ){
        anim [ anim.clip.name ].speed = newSpeed;
    }
}
