/*
 * Keeps a camera at a fixed offset from a target while clamping it so its view stays inside a
 * rectangle given by two corner transforms. Init must run first: it stores the targets, builds a
 * helper transform that copies the camera's pose, and positions the camera once. After that,
 * LateUpdate recomputes the position only on frames where the target has moved, projecting the
 * view through the helper and pushing it back inside the walls.
 */
using UnityEngine;
public class CameraFollow : SingletonMono<CameraFollow>
{
    Transform Target, PlaneTarget; //目标相机

    public Vector3 posOff; //目标与相机的相对位置
    public Vector2 wallOff;
    Transform[] obj;
    public Transform[] wall;

    Camera _camera;
    private bool isInit;

    public void Init(Transform followTarget,Transform leftBottom,Transform rightTop,Transform planeTarget)
    {
        Target = followTarget;
        PlaneTarget = planeTarget;
        wall = new Transform[2];
        wall[0] = leftBottom;
        wall[1] = rightTop;
        _camera = transform.GetComponent<Camera>();
        if (preTemp == null)
        {
            preTemp = new GameObject("PreCameraTemp").transform;
        }
        preTemp.rotation = transform.rotation;
        preTemp.position = transform.position;
        SetPosition();
        isInit = true;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if(!isInit)
        {
            return;
        }
        if (Target.position != lastTargetPos)
        {
            SetPosition();
        }
        lastTargetPos = Target.position;
    }

    private Transform preTemp;
    private Vector3 lastTargetPos;
    private void SetPosition()
    {
        preTemp.position = posOff + Target.position;
        // Height of the helper above the plane, used as the distance at which the view points are
        // computed.
        float distance =  preTemp.position.y - PlaneTarget.position.y;
        Vector3[] vectorArray = GameTool.GetCameraFovPositionByDistance(_camera, distance, preTemp);
        float offX = 0, offZ = 0;
        bool isPositiveX = false, isPositiveZ = false;

        // If point 0 lies left of the padded left wall, the shift is positive; e.g. point x -12,
        // wall x -10 and margin 1 give a limit of -11 and move the camera +1.
        if (vectorArray[0].x < wall[0].position.x - wallOff.x)
        {
            offX = wall[0].position.x - wallOff.x - vectorArray[0].x;
            isPositiveX = true;
        }
        else if (vectorArray[1].x > wall[1].position.x + wallOff.x)
        {
            offX = vectorArray[1].x - (wall[1].position.x + wallOff.x);
            isPositiveX = false;
        }


        if (vectorArray[0].z > wall[1].position.z + wallOff.y)
        {
            offZ = vectorArray[0].z - (wall[1].position.z + wallOff.y);
            isPositiveZ = false;
        }
        else if (vectorArray[2].z < wall[0].position.z - wallOff.y)
        {
            offZ = wall[0].position.z - wallOff.y - vectorArray[2].z;
            isPositiveZ = true;
        }
        // When there is no overshoot the offsets stay 0, so subtracting them leaves that axis
        // unchanged.
        Vector3 v3 = preTemp.position;
        if (isPositiveX)
        {
            v3.x += offX;
        }
        else
        {
            v3.x -= offX;
        }
        if (isPositiveZ)
        {
            v3.z += offZ;
        }
        else
        {
            v3.z -= offZ;
        }
        preTemp.position = v3;
        transform.position = preTemp.position;
    }

    /// <summary>
    /// Places one tall cube at each point, creating them under MapControl on the first call only;
    /// later arrays must not be longer than the first.
    /// </summary>
    void LoadObjTest(Vector3[] v)
    {
        if (obj == null)
        {
            obj = new Transform[v.Length];
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i] = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj[i].parent = MapControl.Instance.transform;
                obj[i].localScale = new Vector3(1, 25, 1);
            }
        }

        for (int i = 0; i < v.Length; i++)
        {
            obj[i].position = v[i];
        }
    }

}
