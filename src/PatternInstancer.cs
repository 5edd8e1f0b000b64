/*
 * Builds a pattern's object tree: a root named after the pattern, an optional base object, and one
 * child per pattern object placed by lane and row using Runner's layout values. DoInstantiate and
 * DoDestroy are virtual, so subclasses can change how objects are created and removed. A name with
 * no prefab produces an empty GameObject with that name.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class PatternInstancer : MonoBehaviour
{
	protected Runner runner;
	
	
	private void Awake()
	{
		runner = gameObject.GetComponent<Runner>();
	}
	
	public GameObject InstantiatePattern(Pattern pattern)
	{
		GameObject obj_ = DoInstantiate(pattern ? pattern.name : string.Empty);
		
		if (runner && pattern)
		{
			// set base object
			GameObject baseObj = null;
			if (!string.IsNullOrEmpty(pattern.baseObject))
			{
				baseObj = DoInstantiate(pattern.baseObject);
				baseObj.transform.parent = obj_.transform;
				baseObj.transform.localPosition = Vector3.zero;
				baseObj.transform.localRotation = Quaternion.identity;
			}
			
			foreach (PatternObject p in pattern.patternObjects)
			{
				GameObject childObj = DoInstantiate(p.sourceName);
				
				if (childObj)
				{
					childObj.transform.parent = obj_.transform;
					childObj.transform.localPosition = PositionFromLaneAndRow(p.lane, p.row);
					childObj.transform.localRotation = Quaternion.identity;
				}
			}
		}
		
		return obj_;
	}
	
	public void GetRidOf(GameObject go)
	{
		DoDestroy(go);
	}
	
	protected virtual void DoDestroy(GameObject go)
	{
		Destroy(go);
	}
	
	protected virtual GameObject DoInstantiate(string objectName)
	{
		GameObject obj_ = runner.GetObjectFromSource(objectName);
		
		if (!obj_)
		{
			obj_ = new GameObject(objectName);
		} else {
			obj_ = Instantiate(obj_) as GameObject;
		}
		
		return obj_;
	}
	
	private Vector3 PositionFromLaneAndRow(int lane, int row)
	{
		float x = 0f;
		float y = 0f;
		float z = 0f;
		
		// Lanes are centred on 0. With 3 lanes of width 1, lanes 0, 1 and 2 land at y -1, 0 and 1,
		// and row times unitLength gives x.
		y = runner.laneWidth * lane - runner.laneWidth * (runner.laneCount - 1f) * 0.5f;
		x = runner.unitLength * row;
		
		return new Vector3(x, y, z);
	}
}
