/*
 * Moves this object each frame relative to a target, working out X and Y separately from each
 * axis's AxisType and then optionally clamping to the min and max bounds. TargetOffset copies the
 * target's coordinate plus offset, FixedOffset uses the offset alone, and InBounds steps from the
 * current position toward the target. It also runs in edit mode, and does nothing while the target
 * is missing or inactive.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour {

    public enum AxisType
    {
        TargetOffset,
        InBounds,
        FixedOffset
    };

    public GameObject target;

    public AxisType horizontalAxis;
    public AxisType verticalAxis;

    public float marginLeft;
    public float marginRight;

    public float marginTop;
    public float marginBottom;

    public Vector2 offset;

    public float xVelocity = 2f;
    [Range(0.1f, 1f)]
    public float xSmooth = 1f;

    public float yVelocity = 2f;
    [Range(0.1f, 1f)]
    public float ySmooth = 1f;

    public bool useBoundsX;
    public bool useBoundsY;

    public Vector2 maxXAndY;
    public Vector2 minXAndY;

    private void Update()
    {

      if (target && target.activeSelf)
        TrackPlayer(target.transform);

    }
    void TrackPlayer(Transform player)
    {
        var newX = new Vector3();
        var newY = new Vector3();

        if (horizontalAxis == AxisType.TargetOffset)
        {
            newX.x = player.transform.position.x + offset.x;
        }
        if(horizontalAxis== AxisType.FixedOffset)
        {
            newX.x = offset.x;
        }
		else if(horizontalAxis == AxisType.InBounds)
        {

            float playerDist=player.position.x-transform.position.x;

            float xPos = 0;
            
            // Moves a deltaTime-scaled share of the gap, and a smaller xSmooth gives larger steps.
            // For example, a gap of 4, offset 0, xSmooth 0.5 and deltaTime 0.02 move 0.16 units.
            xPos = ((playerDist + offset.x) / xSmooth) * Time.deltaTime;


            newX.x = xPos + transform.position.x;
        }

        if (verticalAxis == AxisType.TargetOffset)
        {
            newY.y = player.transform.position.y + offset.y;
        }
		if(verticalAxis == AxisType.FixedOffset)
		{
			newY.y = offset.y;
		}
        else if (verticalAxis == AxisType.InBounds)
        {

            float playerDist = player.position.y - transform.position.y;

            // Writes the clamped value back into the offset field, so it stays inside the margins
            // across frames.
            offset.y = Mathf.Max(marginBottom, Mathf.Min(offset.y, marginTop));

            float yPos = 0;

            // Outside the margins the object snaps so the target sits exactly on the crossed
            // margin. Inside them it eases by yVelocity times ySmooth.
            if (playerDist > marginTop)
                yPos = playerDist - marginTop;
            else if (playerDist < marginBottom)
                yPos = playerDist - marginBottom;
            else
                yPos = yVelocity * (playerDist + offset.y) * ySmooth * Time.deltaTime;
            

            newY.y = yPos + transform.position.y;
        }
        transform.position = new Vector3(newX.x, newY.y, transform.position.z);

        //bounds works after all calculations
        if (useBoundsX)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minXAndY.x, maxXAndY.x), transform.position.y, transform.position.z);
        }

		if(useBoundsY)
		{
			transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y,minXAndY.y, maxXAndY.y), transform.position.z);
		}
    }



}
