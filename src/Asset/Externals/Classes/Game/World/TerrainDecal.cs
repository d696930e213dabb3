/*
 * Builds a small grid mesh that follows the terrain heightmap under Target, so MeshMaterial is
 * drawn on the ground there. init sizes the grid, sets the texture scale and ensures a renderer.
 * Update recenters the object on Target and rebuilds the mesh every frame. OnDrawGizmosSelected
 * draws the same triangles as lines. The terrain comes from Terrain.activeTerrain in Start, and
 * makePoly does nothing without it.
 */
using UnityEngine;
using System.Collections;

public class TerrainDecal : MonoBehaviour {
	public bool DecalActive;
	public int Size=1;
    public float TextureScale =1.0f;

	public UnityEngine.Transform Target;
	private float Scale;
	public Material MeshMaterial;
	public Terrain terrain;
	public Renderer myRenderer;
	

	private MeshFilter mf;
	private int sizeX=3;
	private int sizeY=3;
    private int LateX;
	private int LateY;

	private ArrayList verts 	= new ArrayList();
	private ArrayList uvs 		= new ArrayList();
	private ArrayList inds 		= new ArrayList();
	private ArrayList nmls 		= new ArrayList();

	void Start(){
		terrain=Terrain.activeTerrain;
	}

	public void init() {
		if (Size >= 1) {
			// The grid spans Size + 1 heightmap samples per side; for example, Size 3 gives sizeX
			// 4, and any Size below 1 falls back to 2.
			sizeX = Size + 1;
			sizeY = Size + 1;
		} else {
			sizeX = 2;
			sizeY = 2;
		}

		
		if(TextureScale>1.0f){
			TextureScale=1.0f;
		}else if(TextureScale<0){
			TextureScale=0;
		}
		// Size/(Size+1) is integer division and gives 0 for Size 0 and above, so Scale equals
		// TextureScale; for example, Size 3 gives 3/4 = 0.
		Scale=TextureScale*(1-(Size/(Size+1)));
		makePoly(false);
		myRenderer=GetComponent<Renderer>();
		if (!myRenderer) {
			myRenderer = gameObject.AddComponent<MeshRenderer>();
			myRenderer.hideFlags=HideFlags.HideAndDontSave;
		}
		mf = GetComponent<MeshFilter>();
		myRenderer.material = this.MeshMaterial;
	}
	
	private void Update (){
		// Shifts the object back by half the grid in world units so Target sits at the centre; for
		// example, 1 unit per sample and sizeX 4 shift it by 1.5.
		gameObject.transform.position=Target.transform.position-new Vector3(
			(terrain.terrainData.size.x / (float)terrain.terrainData.heightmapWidth)*((float)sizeX-1)/2
			,0,(terrain.terrainData.size.z  / (float)terrain.terrainData.heightmapHeight)*((float)sizeY-1)/2);
  		GetComponent<Renderer>().material.mainTextureScale = new Vector2(Scale,Scale);
		// The offset centres the scaled texture; a TextureScale of 0.5 gives an offset of 0.25 on
		// both axes.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2((0.5f-TextureScale/2),(0.5f-TextureScale/2));
		makePoly(false);

	}

	private void LateUpdate(){
	}
	
	void OnDrawGizmosSelected(){
        makePoly(true);
	}


    /// <summary>
    /// create decal on the terrain
    /// </summary>
    /// <param name="isEdit_">if is editor mod</param>
    void makePoly(bool isEdit_){
        if (!terrain) {
			return;
		}
		int mw	= terrain.terrainData.heightmapWidth;
		int mh	= terrain.terrainData.heightmapHeight;
		Vector3 ms = terrain.terrainData.size;
		float[,] heights = terrain.terrainData.GetHeights(0,0,mw,mh);
		//设置X，Z轴的比例
		ms = new Vector3(ms.x/(mw - 1),ms.y,ms.z/(mh - 1));
        //计算贴花中心所在的坐标
		int lz 			= (int)Mathf.Floor(this.transform.position.z / ms.z);
		int lx 			= (int)(int)Mathf.Floor(this.transform.position.x / ms.x);
		Vector3 lc 			= this.transform.position - Vector3.Scale(ms,new Vector3(lx,0,lz ));

		// Vertices per row and column; for example, Size 1 gives sizeX 2 and nsx 3, which is 9
		// vertices, 4 quads and 8 triangles.
		int nsx 			= sizeX+1;
		int nsy 			= sizeY+1;
        //需要创建的顶点数为(sizeX + 1 ) * (sizeY + 1)个
		int cnt 			=0;
		int x   			=0;
		int y   			=0;
	
		verts.Clear();
		uvs.Clear();
		inds.Clear();
		nmls.Clear();

        //检查贴花的边缘处理，保证边缘的贴花是存在的
		if(lz<0){
			lz = 0;
		}
		if(lz > mw - (Size+2)){
			lz = mw - (Size+2);
		}
		if(lx<0){
			lx = 0;
		}
		if(lx > mh - (Size+2)){
			lx = mh - (Size+2);
		}
        //计算贴花顶点集
		for(int i=lx;i<lx+nsy;i++){
			for(int j=lz;j<lz+nsx;j++){
				// heights is indexed [z, x], so j (z) comes first. The tiny lift keeps the decal
				// just above the ground, and vertices are stored relative to the object's
				// position.
				Vector3 p = Vector3.Scale(ms,new Vector3(i,heights[j,i]+0.0001f,j))-this.transform.position;

				verts.Add(p);
                uvs.Add(new Vector2((1f / (nsx-1) * x) - lc.z / (terrain.terrainData.size.z / (terrain.terrainData.heightmapHeight ) * sizeX) + (1f / (sizeX * 2))
				    ,(1f / (nsy-1) * y )- lc.x /(terrain.terrainData.size.x  / (terrain.terrainData.heightmapWidth ) * sizeX) + (1f / (sizeY * 2) )));
				nmls.Add(terrain.terrainData.GetInterpolatedNormal(j / (float)mw,i / (float)mh));

                //添加索引三角形
				if(j<lz+nsx-1 && i<lx+nsy-1){
					inds.Add(cnt);
					inds.Add(cnt+1);
					inds.Add(cnt+1+nsx);
					inds.Add(cnt);
					inds.Add(cnt+1+nsx);
					inds.Add(cnt+nsx);
				}
				cnt++;x++;
			}
			y++;x=0;
		}


        //如果不是编辑器模式则更新Mesh，否则仅在编辑器中绘制线条
        if (!isEdit_)
        {
            if (!mf)
            {
                mf = gameObject.AddComponent<MeshFilter>();
                mf.hideFlags = HideFlags.HideAndDontSave;
            }
		    // The mesh is cleared first so the new triangles are never checked against the old
		    // vertex count.
		    mf.mesh.Clear();
		    mf.mesh.vertices 	= (Vector3[])verts.ToArray(typeof(Vector3));
		    mf.mesh.uv 			= (Vector2[])uvs.ToArray(typeof(Vector2));
		    mf.mesh.normals 	= (Vector3[])nmls.ToArray(typeof(Vector3));    
		    mf.mesh.triangles 	= (int[])inds.ToArray(typeof(int));	
        }        
        else
        {
            //在编辑器中绘制线条
            for (int i = 0; i < inds.Count; i += 3)
            {
                Gizmos.color = new Color(1, 0.7f, 0, 0.5f);
                Gizmos.DrawLine((Vector3)verts[(int)inds[i]] + this.transform.position, (Vector3)verts[(int)inds[i + 1]] + this.transform.position);
                Gizmos.DrawLine((Vector3)verts[(int)inds[i + 1]] + this.transform.position, (Vector3)verts[(int)inds[i + 2]] + this.transform.position);
                Gizmos.DrawLine((Vector3)verts[(int)inds[i + 2]] + this.transform.position, (Vector3)verts[(int)inds[i]] + this.transform.position);
            }
        }
	}

}
