/*
 * Empty MonoBehaviour: attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;


public class PlayInTable : MonoBehaviour
{
    
   
    
}
