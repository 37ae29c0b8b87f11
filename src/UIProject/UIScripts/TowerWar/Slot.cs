/*
 * Generic MonoBehaviour base whose OnClick does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class Slot<TItem, TGroup> : MonoBehaviour
{
    protected virtual void OnClick()
    {
    }
}
