using UnityEngine;
using System;


/// <summary>
/// One ring-buffer slot: centre point, left and right edge points, and the index of the section it
/// joins.
/// </summary>
[Serializable]
public class markSection {
	public Vector3 pos = Vector3.zero;
	public Vector3 normal = Vector3.zero;
	public Vector4 tangent = Vector4.zero;
	public Vector3 posl = Vector3.zero;
	public Vector3 posr = Vector3.zero;
	public float intensity;
	public int lastIndex;
}


[Serializable]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
    public class Skidmarks : MonoBehaviour {
	/// <summary>
	/// Ring capacity. Section n is stored at slot n % maxMarks, so older sections get overwritten.
	/// </summary>
	public int maxMarks = 1024; //how many marks before it start to overwrite
	public float groundOffset = 0.02f; //geometry offset out from road to stop z-fighting/intersection
	public float  minDistance = 0.1f;// minimum distance from last skidmark section to create new sections
	int indexShift;
	int numMarks;
	markSection[] skidmarks;

    bool updated;  //did we update the mesh this frame?
    
    public void Awake (){
	
	skidmarks = new  markSection[maxMarks];
	for( int i = 0; i  < maxMarks; i ++) 
			skidmarks[i] = new markSection();
		
		 MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter; 
				
				if(filter.mesh == null)
					filter.mesh = new Mesh();
	
	}
	
	
	/// <summary>
	/// Returns this section's running index, to pass back as lastIndex next time; -1 starts a new
	/// strip. Negative intensity adds nothing and returns -1; a point closer than minDistance to
	/// the last section adds nothing and returns lastIndex.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex){
		if(intensity > 1) intensity = 1;
		if(intensity < 0) return -1;
		
		//setup marksection for this frame
		markSection curMarkSection = skidmarks[numMarks % maxMarks];
		curMarkSection.pos = pos + normal*groundOffset;
		curMarkSection.normal = normal;
		curMarkSection.intensity = intensity;
		curMarkSection.lastIndex = lastIndex;
		
		//check distance to previous marksection so we don't render too frequently
		if(lastIndex != -1) {
		
			// lastIndex counts sections ever added, so it wraps into the buffer the same way.
			markSection lastMarkSection = skidmarks[lastIndex%maxMarks];
			Vector3 dir = curMarkSection.pos - lastMarkSection.pos;
			if(dir.magnitude < minDistance) return lastIndex;
			
			//calculate position , normal and tangent for corners
			Vector3 curveNormal = Vector3.Cross(dir, normal).normalized;
			
			curMarkSection.posl = curMarkSection.pos + width * curveNormal * 0.5f;
			curMarkSection.posr = curMarkSection.pos - width * curveNormal * 0.5f;
			
			curMarkSection.tangent = new Vector4( curveNormal.x, curveNormal.y, curveNormal.z, 1);
			
			//set marksection to follow this section
			if(lastMarkSection.lastIndex == -1) {
				lastMarkSection.tangent = curMarkSection.tangent;
				lastMarkSection.posl = curMarkSection.pos + width * curveNormal * 0.5f;
				lastMarkSection.posr = curMarkSection.pos - width * curveNormal * 0.5f;
			}
			}
			
			numMarks++;
			updated = true; //mark updated for rerender
			return numMarks-1;
		
		}
		
	
		public void LateUpdate(){
			if(!updated) return;
			updated = false;
			
			MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter; 
			Mesh mesh = filter.mesh;
			mesh.Clear();
			
			//count thenumber fo valid marksections to produce mesh for
			int validMarks = 0;
			for(int i = 0; i < numMarks && i < maxMarks; i ++) {
		
				// Skips strip starts and sections whose predecessor may already have been
				// overwritten. Example: maxMarks 1024 and numMarks 2000 keep only lastIndex above
				// 976.
				if(skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
				    validMarks++;
			}
			
			// Each section becomes one quad: 4 vertices and 2 triangles, which is 6 indices.
			Vector3[] verts = new Vector3[validMarks*4];
			Vector3[] normals = new Vector3[validMarks*4];
			Vector4[] tangents = new Vector4[validMarks*4];
			Color[] colors = new Color[validMarks*4];
			Vector2[] uvs = new Vector2[validMarks*4];
			int[] tris = new int[validMarks*6];
			
			validMarks = 0;
			for(int i = 0; i < numMarks && i < maxMarks; i++) {
				if(skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)  {
					
					//find connecting Marksection
					markSection curSkidMark = skidmarks[i];
			
					markSection lastSkidMark = skidmarks[ (curSkidMark.lastIndex )% maxMarks];
					
					//assign vertices
					verts [ validMarks*4 + 0 ] = lastSkidMark.posl;
					verts [ validMarks*4 + 1 ] = lastSkidMark.posr;
					
					verts [ validMarks*4 + 2 ] = curSkidMark.posl;
					verts [ validMarks*4 + 3 ] = curSkidMark.posr;
					
					//same normals
					normals [ validMarks*4 + 0 ] = lastSkidMark.normal;
					normals [ validMarks*4 + 1 ] = lastSkidMark.normal;
					normals [ validMarks*4 + 2 ] = curSkidMark.normal;
					normals [ validMarks*4 + 3 ] = curSkidMark.normal;
					
					//corner tangents
					tangents [ validMarks*4 + 0 ] = lastSkidMark.tangent;
					tangents [ validMarks*4 + 1 ] = lastSkidMark.tangent;
					tangents [ validMarks*4 + 2 ] = curSkidMark.tangent;
					tangents [ validMarks*4 + 3 ] = curSkidMark.tangent;
					
					//lerp marks over lifetime
					float l = Mathf.InverseLerp(numMarks - maxMarks, numMarks - maxMarks/2, curSkidMark.lastIndex);
					
					//color/intensity
					colors [ validMarks*4 + 0 ] = new Color(0,0,0, lastSkidMark.intensity*l);
					colors [ validMarks*4 + 1 ] = new Color(0,0,0, lastSkidMark.intensity*l);
					colors [ validMarks*4 + 2 ] = new Color(0,0,0, curSkidMark.intensity*l);
					colors [ validMarks*4 + 3 ] = new Color(0,0,0, curSkidMark.intensity*l);
					
					//setup UVs for a single texture
					uvs [ validMarks*4 + 0 ] = new Vector2(0,0);
					uvs [ validMarks*4 + 1 ] = new Vector2(1,0);
					uvs [ validMarks*4 + 2 ] = new Vector2(0,1);
					uvs [ validMarks*4 + 3 ] = new Vector2(1,1);
					
					//tris
					tris [ validMarks*6 + 0 ] = validMarks*4 + 0;
					tris [ validMarks*6 + 1 ] = validMarks*4 + 2;
					tris [ validMarks*6 + 2 ] = validMarks*4 + 1;
					
					tris [ validMarks*6 + 3 ] = validMarks*4 + 2;
					tris [ validMarks*6 + 4 ] = validMarks*4 + 3;
					tris [ validMarks*6 + 5 ] = validMarks*4 + 1;
					
					validMarks++;
				}
			}
			
			//assign to mesh
			mesh.vertices = verts;
			mesh.normals = normals;
			mesh.tangents = tangents;
			mesh.triangles=tris;
			mesh.colors = colors;
			mesh.uv = uvs;
			
			
			
		}
	
	      
    

}
