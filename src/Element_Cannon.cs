using UnityEngine;

/// <summary>
/// 炮筒
/// </summary>
public class Element_Cannon:Element_Cannon_Base
{

}
