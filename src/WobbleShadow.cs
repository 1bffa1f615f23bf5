using UnityEngine;
using System.Collections.Generic;

public class WobbleShadow : MonoBehaviour 
{
	public Material mM_ShadowMaterial;

	//SHOW MESH NOT MUST TO BE SHADOW
	private Mesh shadowMesh;

	//ARRAY OF TRANSFORMS TO GET THE POINTS
	public Transform[] mA_Transform;

	//TRANSFORM REFERENCE TO LIGHT , TO GET DIRECTION TO PROJECCT
	public Transform mT_LightOrigin;

	//LENGHT TO SHADOW
	public float mF_ShadowProyectionLenght;
	//PUBLIC FOR DEBUG 
	public List<Vector3> drawPoints = new List<Vector3>();

	void Awake()
	{

        //ADD COMPONENTES TO CREATE MY SHADOW
        MeshFilter mf = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));

		MeshRenderer mr = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;

		mr.sharedMaterial = mM_ShadowMaterial;
		mr.receiveShadows = false ;
		mr.useLightProbes = false;
	
		shadowMesh = new Mesh();
		mf.mesh = shadowMesh;

		shadowMesh.name = "Shadow Mesh";

		// MarkDynamic suits this mesh because it is rebuilt every frame in Update.
		shadowMesh.MarkDynamic();
	}

	/// <summary>
	/// This needs at least three points in mA_Transform. Each point is pushed away from the light
	/// by mF_ShadowProyectionLenght, so a point 2 units from the light with length 3 is projected
	/// to 5 units from it.
	/// </summary>
	void Update()
	{

		//FORWARD VECTOR NORMALIZED TO PROYECCT THE SHADOW
		Vector3 direction = mA_Transform[0].transform.position - mT_LightOrigin.transform.position; 
		direction.Normalize();

		direction = mA_Transform[0].transform.position + (direction * mF_ShadowProyectionLenght);

		drawPoints.Clear();

		//FIRST TRIANGLE FIRST LOWER POINT - FIRST 
		drawPoints.Add(mA_Transform[0].transform.position);
		//FIRST TRIANGLE LOWER POINT - SECOND
		drawPoints.Add(mA_Transform[1].transform.position);
		//FIRST POINT ON THE TRIANGLE SHADOW PROYECCION - THIRD
		drawPoints.Add(direction);

		//SECOND POINT ON THE TRIANGLE SHADOW PROYECCION - FOURTH
		direction = mA_Transform[1].transform.position - mT_LightOrigin.transform.position; 
		direction.Normalize();
		
		direction = mA_Transform[1].transform.position + (direction * mF_ShadowProyectionLenght);
			
		drawPoints.Add(direction);

		direction = mA_Transform[2].transform.position - mT_LightOrigin.transform.position; 
		direction.Normalize();
		
		direction = mA_Transform[2].transform.position + (direction * mF_ShadowProyectionLenght);

		//SECOND TRIANGLE FIRST LOWER POINT - FIFTH
		drawPoints.Add(mA_Transform[2].transform.position);
		//POINT ON THE TRIANGLE SHADOW PROYECCION - SIXTH
		drawPoints.Add(direction);
	
		




		//LETS DRAW THE SHADOW PLEASE , CLEAR FIRST
		shadowMesh.Clear();

		///THE 6 POINTS
		shadowMesh.vertices = new Vector3[]{drawPoints[0],
											drawPoints[1],
											drawPoints[2],
											drawPoints[3],
											drawPoints[4],
											drawPoints[5]};
		////TRIANGLES ORDER , I THINK THE ORDER TO DRAW IS CLOCKWISE 
		shadowMesh.triangles = new int[]{
											0,2,1,   1,3,2,//TRIANGLE 1 - 2
											4,3,1,   4,5,3//TRIANGLE 3 -4
		};

		//NORMALS
		shadowMesh.normals = new Vector3[]{		
										   			Vector3.forward,	Vector3.forward,	Vector3.forward,
										   			Vector3.forward,	Vector3.forward,	Vector3.forward};
	
			
	}
}
