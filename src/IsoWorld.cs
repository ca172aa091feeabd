/*
 * Draws a 20 by 20 grid of isometric diamonds twice, as a green and a pink layer, plus a yellow
 * diamond at the mouse. Each grid tile's alpha and vertical offset depend on its distance from the
 * mouse on the plane. update maps the mouse onto the plane, and render projects each cell and
 * calls renderTile, which fills brushPoints just before drawing. init must run before render.
 */
using UnityEngine;

class IsoWorld {
	static int TILE_SIZE = 24;
	
	Vector2 isoMouse = new Vector2();
	public VectorLine brushLineMouse;
	public VectorLine[,] brushLine = new VectorLine[20,20];
	public VectorLine[,] brushLine2 = new VectorLine[20,20];
	public Vector3[] brushPoints;

	public void update(int mouseX, int mouseY){
		isoMouse = getRealPosition(new Vector2(mouseX,mouseY));
	}
	
	private Vector2 getScreenPosition(Vector2 loc){
		Vector2 isoV = new Vector2();
		// Halving x−y and quartering x+y gives a 2:1 diamond projection centred on the screen, so
		// plane point (24,0) maps to (W/2+12, H/2+6).
		isoV.x = (loc.x - loc.y) / 2 + Screen.width/2;
		isoV.y = (loc.x + loc.y) / 4 + Screen.height/2;
		
		return isoV;
	}
	
	private Vector2 getRealPosition(Vector2 onScreenPoint){
		Vector2 isoV = new Vector2();
		// Maps screen coordinates onto the plane, so screen (10,5) gives plane (20,0).
		isoV.x = onScreenPoint.x + 2 * onScreenPoint.y;
		isoV.y = -onScreenPoint.x + 2 * onScreenPoint.y;
		return isoV;
	}

	private void renderTile(float x, float y, int indX, int indY, int layer){		
		// The eight points use the left, top, right and bottom corners of a diamond 24 wide and 12
		// tall, centred on (x, y), built from half and a quarter of TILE_SIZE.
		brushPoints[0] = new Vector2(x - (TILE_SIZE >> 1), y);
		brushPoints[1] = new Vector2(x, y - (TILE_SIZE >> 2));
		brushPoints[2] = new Vector2(x + (TILE_SIZE >> 1), y);
		brushPoints[3] = new Vector2(x, y - (TILE_SIZE >> 2));
		brushPoints[4] = new Vector2(x - (TILE_SIZE >> 1), y);
		brushPoints[5] = new Vector2(x, y + (TILE_SIZE >> 2));
		brushPoints[6] = new Vector2(x + (TILE_SIZE >> 1), y);
		brushPoints[7] = new Vector2(x, y + (TILE_SIZE >> 2));
		// Layers 1 and 2 select the line for grid cell (indX, indY), and any other layer draws the
		// mouse line.
		if(layer == 1) Vector.DrawLine3D(brushLine[indX,indY]);
		else if(layer == 2) Vector.DrawLine3D(brushLine2[indX,indY]);
		else Vector.DrawLine3D(brushLineMouse);
	}
	
	public void init(){
		brushPoints = new Vector3[8];
		brushLineMouse = new VectorLine("IsoMouse",brushPoints, MoreIsometric.brushMat, 2.0f);
		for(int i =0; i < 20;i++){
			for(int j = 0; j < 20; j++){
				brushLine[i,j] = new VectorLine("IsoBrush",brushPoints, MoreIsometric.brushMat, 2.0f);
				brushLine2[i,j] = new VectorLine("IsoBrush",brushPoints, MoreIsometric.brushMat, 2.0f);
			}
		}
	}
	
	public void render(){
		Vector3 tile;
		int i = -1;
		int j = -1;
		// x and y each take 20 values from -216 to 240, so i and j cycle through 0–19. j is not
		// reset per row, but it wraps after exactly 20 steps.
		for (int x = -TILE_SIZE*9; x <= TILE_SIZE*10; x+=TILE_SIZE) {
			i++;
			if(i>19)i=0;
			
			for (int y = -TILE_SIZE*9; y <= TILE_SIZE*10; y+=TILE_SIZE) {
				j++;
				if(j>19)j=0;
				
				Vector2 tf = new Vector2(x, y);
				//Get Screen coordinates
				tile = getScreenPosition (tf);
				//distance from mouse
				int dist = Mathf.CeilToInt(Vector2.Distance (tf, isoMouse));
				// The clamp keeps 200-dist and dist within byte alpha range and caps the offset.
				if(dist >  200)dist = 200;
				//position on isometric plane based on distance from mouse
				tile.z = dist;
				Vector.SetColor(brushLine[i,j],new Color32(0, 128, 60, (byte)(200-dist)));
				// The two layers shift in opposite directions by 100−dist/2. At dist 40 the offset
				// is 80, green alpha is 160 and pink alpha is 40; at dist 200 both layers sit on
				// the projected point.
				renderTile (tile.x, tile.y + 100f - tile.z/2f, i, j, 1);
				
				Vector.SetColor(brushLine2[i,j],new Color32(255, 0, 128, (byte)dist));
				renderTile (tile.x, tile.y - 100f + tile.z/2f, i, j, 2);		
			}
		}
		Vector2 mouse = getScreenPosition(isoMouse);
		Vector.SetColor(brushLineMouse,new Color32(255, 255, 0, 128));
		renderTile(mouse.x, mouse.y , 0, 0, 3);
	}
}
