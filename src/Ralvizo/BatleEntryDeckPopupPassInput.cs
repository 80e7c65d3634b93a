/*
 * MonoBehaviour component with only an empty constructor and no behaviour.
 */
using UnityEngine;
using Ralvizo;

namespace Ralvizo
{
public class BatleEntryDeckPopupPassInput : MonoBehaviour
{
    public BatleEntryDeckPopupPassInput()
    {

    }
}
}
