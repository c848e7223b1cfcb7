/*
 * Weed subclass for the link game; it adds no behaviour of its own.
 */
using UnityEngine;

public class LinkWeed : Weed
{

    public LinkWeed()
    {
    }
}
