using UnityEngine;

/// <summary>
/// Walks this object along a curve through itself and the three cubes, one sampled point per step,
/// once, from Start.
/// </summary>
public class test : MonoBehaviour {
	
	BeizerClass BeizerC;

	BezierPath bezierPath;
	public Transform Cube1;
	public Transform Cube2;
	public Transform Cube3;


	float m_fTime;
	bool m_bStart;
	int m_nCount;
	float m_fCount;

	Vector3 StartPos;

	System.Collections.Generic.List<Vector3> drawingPoints;

	// Use this for initialization
	void Start () {
	        StartPos = this.transform.position;
		
		bezierPath = new BezierPath();
    	System.Collections.Generic.List<Vector3> insertionpoints = new System.Collections.Generic.List<Vector3>();
	    insertionpoints.Add(StartPos);
	    insertionpoints.Add(Cube1.position);
	    insertionpoints.Add(Cube2.position);
	    insertionpoints.Add(Cube3.position);
	    // The curve count and the 0.25 scale are passed straight to BezierPath; their meaning lies
	    // in that class.
	    bezierPath.SetCurveCount(10);
	    bezierPath.Interpolate(insertionpoints, 0.25f);
	    drawingPoints = bezierPath.GetDrawingPoints0();
		m_bStart = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_bStart)
        {
            m_fTime += Time.deltaTime;
			// Advances at most one point per frame once 0.01 s has built up, so a long path moves
			// no faster than the frame rate allows.
			if(m_fTime >= 0.01f)
			{
				this.transform.position = drawingPoints[m_nCount];
				m_nCount++;
				// After the last point the index goes back to 0 and the walk stops.
				if(m_nCount >= drawingPoints.Count)
				{
					m_nCount = 0;
					m_bStart = false;
				}
				m_fTime = 0f;
			}
        }
	}
}
