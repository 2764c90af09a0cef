/*
 * Empty component with no fields or behaviour of its own.
 */
using Assets.Scripts.Config;
using UnityEngine;

class Noodles : MonoBehaviour
{
    
}
