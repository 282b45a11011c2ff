/*
 * Each frame, clamps the object's position to x in -2.59..2.59 and y in -4.18..4.18, leaving z as
 * it is.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Attribute = System.Attribute;

[Serializable]
public class PlayerControl : MonoBehaviour
{
    public PlayerControl()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The negated test also catches a NaN x, which fails every comparison and so snaps to
        // 2.59; x = 3.1 likewise becomes 2.59.
        if (!(transform.position.x < 2.59f))
        {
            transform.position = new Vector3(
                2.59f,
                transform.position.y,
                transform.position.z
            );
        }

        if (!(transform.position.x > -2.59f))
        {
            transform.position = new Vector3(
                -2.59f,
                transform.position.y,
                transform.position.z
            );
        }

        // A y of -5 passes this upper check and is raised to -4.18 by the next one.
        if (!(transform.position.y < 4.18f))
        {
            transform.position = new Vector3(
                transform.position.x,
                4.18f,
                transform.position.z
            );
        }

        if (!(transform.position.y > -4.18f))
        {
            transform.position = new Vector3(
                transform.position.x,
                -4.18f,
                transform.position.z
            );
        }
    }

    public virtual void Main()
    {
    }
}
