/*
 * Empty component with no fields or behaviour; attaching it changes nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BBattleTapping : MonoBehaviour
{
}
