using UnityEngine;

/// <summary>
/// 旋转炮
/// </summary>
public class Element_Cannon_Rotation : Element_Cannon_Base
{
}
