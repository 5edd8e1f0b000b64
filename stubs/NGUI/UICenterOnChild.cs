// Stand-in for NGUI's UICenterOnChild: brings one child of the scroll view to the view's centre
// by moving the scroll view (at once; there is no spring here).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	private GameObject mCenteredObject;
	private bool mHasOrigin;
	private Vector3 mOrigin;

	/// <summary>
	/// The child last centred on (null before the first CenterOn).
	/// </summary>
	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	public void CenterOn(Transform target)
	{
		if (!target)
		{
			return;
		}
		if (!mHasOrigin)
		{
			// The view's own place is where a centred child's origin must land.
			mOrigin = transform.localPosition;
			mHasOrigin = true;
		}
		Vector3 offset = target.position - transform.position;
		offset.z = 0f;
		transform.localPosition = mOrigin - offset;
		mCenteredObject = target.gameObject;
	}
}
