/*
 * Wall subclass for the link game; it adds no behaviour of its own.
 */
using UnityEngine;

public class LinkWall : Wall
{

    public LinkWall()
    {
    }
}
