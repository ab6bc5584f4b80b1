/*
 * Extension helpers that replace one or two coordinates of a Transform's world or local position
 * and keep the rest.
 */
using UnityEngine;

public static class TransformExtension {

  public static void SetX( this Transform transform,  float x)
  {
    // Vector3 is a struct, so a copy with the new coordinate is built and assigned back whole;
    // assigning transform.position.x directly does not compile.
    Vector3 newPosition = new Vector3(x, transform.position.y, transform.position.z);
    transform.position  = newPosition;
  }

  public static void SetY( this Transform transform,  float y)
  {
    Vector3 newPosition = new Vector3(transform.position.x, y, transform.position.z);
    transform.position  = newPosition;
  }

  public static void SetZ( this Transform transform,  float z)
  {
    Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, z);
    transform.position  = newPosition;
  }


  public static void SetLocalX( this Transform transform,  float x)
  {
    // Works on localPosition, relative to the parent, while SetX works on world position.
    Vector3 newPosition    = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    transform.localPosition = newPosition;
  }
  
  public static void SetLocalY( this Transform transform,  float y)
  {
    Vector3 newPosition    = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    transform.localPosition = newPosition;
  }
  
  public static void SetLocalZ( this Transform transform,  float z)
  {
    Vector3 newPosition    = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    transform.localPosition = newPosition;
  }

  public static void SetLocalXY( this Transform transform,  float x, float y)
  {
    // Only z is kept from the current local position.
    Vector3 newPosition     = new Vector3(x, y, transform.localPosition.z);
    transform.localPosition = newPosition;
  }

}
