using UnityEngine;

/// <summary>
/// One of NoiseParticles' particles: it steps along the angle the noise gives at its place and
/// leaves its colour in the current frame.
/// </summary>
public class nparticle {
	float x;
	float y;
	int color;
	
	public nparticle(float x, float y, int color){
		this.x = x;
		this.y = y;
		this.color = color;
	}
	
	public void update(){
		float angle = Mathf.PerlinNoise(x*NoiseParticles.noiseScale + NoiseParticles.noiseZ, y*NoiseParticles.noiseScale) * Mathf.PI * 4f;
		x += Mathf.Cos(angle);
		y += Mathf.Sin(angle);
		
		// Leaving the margin on one side brings it back on the other.
		int m = NoiseParticles.particleMargin;
		if(x < -m) x += NoiseParticles.width + 2*m;
		if(x >= NoiseParticles.width + m) x -= NoiseParticles.width + 2*m;
		if(y < -m) y += NoiseParticles.height + 2*m;
		if(y >= NoiseParticles.height + m) y -= NoiseParticles.height + 2*m;
	}
	
	public void draw(){
		int px = Mathf.FloorToInt(x);
		int py = Mathf.FloorToInt(y);
		if(px >= 0 && px < NoiseParticles.width && py >= 0 && py < NoiseParticles.height)
			NoiseParticles.currFrame[px + py*NoiseParticles.width] = color;
	}
}
