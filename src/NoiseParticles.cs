/*
 * Runs a feedback image effect on a 256 by 256 texture. Each frame, the previous frame is
 * box-blurred and its alpha scaled, the particles update and draw, and the result goes into the
 * texture and is kept as the next frame's input. Frames are packed ARGB ints in static arrays, and
 * ImgProc converts them to and from the texture's Color32 data. Start must run first to create the
 * texture, the buffers and the particle grid.
 */
using UnityEngine;

public class NoiseParticles : MonoBehaviour {
	nparticle[] particles;
	public static int[] currFrame;
	public static int[] prevFrame;
	public static int[] tempFrame;
	static public ImgProc imgProc = new ImgProc();

	public static float noiseScale = 0.003f;
	public static float noiseZ = 0f;
	public static int particlesDensity = 4;
	public static int particleMargin = 4;
	
	public static int width = 256;
	public static int height = 256;
	
	int nColor;
	public static Texture2D npartTex;
	
	
	void Start () {
		npartTex = new Texture2D(width, height);
		renderer.material.mainTexture = npartTex;
		
		currFrame = new int[width*height];
		prevFrame = new int[width*height];
		tempFrame = new int[width*height];
		
		for (int i=0; i<width*height; i++)
		{
			currFrame[i] = imgProc.ConvertRGBtoHex(0,0,0,0);
			prevFrame[i] = imgProc.ConvertRGBtoHex(0,0,0,0);
			tempFrame[i] = imgProc.ConvertRGBtoHex(0,0,0,0);
		}
		
		
		// Particles sit every 4 pixels from -4 to 259 on both axes, 66 per axis. The size
		// evaluates as ((264/4)*264)/4 = 4356 = 66×66, which matches the loop count.
		particles= new nparticle[(width+particleMargin*2)/particlesDensity*(height+particleMargin*2)/particlesDensity];
		int cnt = 0;

		
		for(int i=-particleMargin;i<(height+particleMargin);i+=particlesDensity)
			for(int j=-particleMargin;j<(width+particleMargin);j+=particlesDensity)
			{
				// Red ranges from 50 to 100 across the columns, blue follows a sine of the row,
				// green is fixed at 127 and alpha is 1.
				int ncolor = imgProc.ConvertRGBtoHex(1,Mathf.CeilToInt(50f+50f*Mathf.Sin(Mathf.PI*j/width)),127,Mathf.CeilToInt(255f*Mathf.Sin(Mathf.PI*i/width)));
				particles[cnt++] = new nparticle(j,i, ncolor);
				
			}
	}
	
	
	
	void Update () {
		// noiseZ advances by 0.006 each frame.
		noiseZ += 2.0f*noiseScale;
		// The order matters: the last frame is blurred and faded into tempFrame, copied to
		// currFrame for the particles, uploaded, and then saved as prevFrame, so the trail carries
		// into the next frame.
		imgProc.blur(prevFrame, tempFrame, width, height);
		imgProc.scaleBrightness(tempFrame, tempFrame, width, height, .2f);
		for (int i=0; i<currFrame.Length; i++)
			currFrame[i] = tempFrame[i];
		
		for (int i=0; i<particles.Length; i++) {
			particles[i].update();
			particles[i].draw();
		}
		
		imgProc.drawPixelArray(currFrame, 0, 0, width, height);
		
		for (int i=0; i<currFrame.Length; i++)
			prevFrame[i] = currFrame[i];
	}


	public class ImgProc {
		private int[] pixels;
		private Color32[] colorTemp;
		private Vector3 convTemp = new Vector3();
		private string pixelHex;
		
		public void drawPixelArray(int[] src, int dx, int dy, int w, int h){
			// The current texture is read back first, so pixels outside the written region keep
			// their colours.
			colorTemp = NoiseParticles.npartTex.GetPixels32();
			 pixels = new int[colorTemp.Length];
			for (int i=0; i<colorTemp.Length; i++)
			{
				pixels[i] = ConvertRGBtoHex(colorTemp[i].a, colorTemp[i].r, colorTemp[i].g, colorTemp[i].b);
			}
			int x,y;
			for (int i=0; i<w*h; i++)
			{
				x = dx + i % w;
				y = dy + i / w;
				// The row stride is w, so this relies on w matching the texture width. With
				// dx=dy=0 and the full size, it replaces every pixel.
				pixels[x+y*w] = src[i];
			}
			
			for (int i=0; i<colorTemp.Length; i++)
			{
				colorTemp[i].a = (byte)((pixels[i] >> 24) & 0xFF);
				colorTemp[i].r = (byte)((pixels[i] >> 16) & 0xFF);
				colorTemp[i].g = (byte)((pixels[i] >> 8) & 0xFF);
				colorTemp[i].b = (byte)((pixels[i]) & 0xFF);
				
			}
			NoiseParticles.npartTex.SetPixels32( colorTemp, 0);
			// Apply uploads the changed pixels to the GPU.
			NoiseParticles.npartTex.Apply();	
		}
		
		public void blur(int[] src, int[] dst, int w, int h)
		{
			int a;
			int x,y,r,g,b;
			
			// Edge rows and columns are skipped, so their dst entries keep their previous values.
			for (y=1; y<h-1; y++)
			{
				for (x=1; x<w-1; x++)
				{
					r=0;
					g=0;
					b=0;
					
					for (int i=-1; i<=1; i++)
					{
						for (int j=-1; j<=1; j++)
						{
							// Sums each channel over the 3×3 neighbourhood and divides by 9, so
							// red values summing to 900 give 100. Alpha is not packed, so written
							// pixels get alpha 0.
							a  = src[x+j+(y-i)*w];
							r += (a >> 16) & 0xFF;
							g += (a >> 8) & 0xFF;
							b += a & 0xFF;
						}
					}
					
					r/=9;
					g/=9;
					b/=9;
					
					dst[x+y*w] = (r << 16) | (g<<8) | b;
				}
			}
		}
		
		public int ConvertRGBtoHex(int a, int r, int g, int b){
			// Masks each component to 8 bits and packs them as ARGB. Alpha 255 makes the int
			// negative, which unpacking handles because every shift is followed by & 0xFF.
			return (a&0xff) << 24 | (r&0xff) << 16 | (g&0xff) << 8 | (b&0xff);
		}
		
		public void scaleBrightness(int[] src, int[] dst, int  w, int  h, float  s)
		{
			int a,r,g,b,col;
			// The s argument becomes the alpha factor and the RGB factor is reset to 1, so only
			// alpha changes: alpha 200 scaled by 0.2 becomes 40.
			float alpha = s;
			s=1f;
			for (int y=0; y<h; y++)
			{
				for (int x=0; x<w; x++)
				{
					col = src[x+y*w];
					
					a = (int) (alpha * (col >> 24 & 0xFF));
					r = (int) (s * (col >> 16 & 0xFF));
					g = (int) (s * (col >> 8 & 0xFF));
					b = (int) (s * (col & 0xFF));
					
					
					dst[x+y*w] = a << 24 | r << 16 | g<<8 | b;
				}
			}
		}
	}
}
