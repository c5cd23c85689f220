/*
 * Places and scales a sprite relative to the visible area of an orthographic camera, using
 * fractions of the screen size. Awake records the pixel size and calls setPos when
 * setAutomatically is set. FixedUpdate re-runs setPos on a resolution change, and LateUpdate does
 * the same only while timeScale is below 0.1, when fixed steps may not run. setPos converts the
 * screen edges to world space and calls setScale for most orientations. It then offsets by half
 * the sprite's size so edges meet the border; corner placements go through Temp.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class setInScreen : MonoBehaviour{

	public bool isCircle;
	public orientation myOrientation;
	/// <summary>
	/// posFromLeft and posFromBottom are fractions of the world-space screen width and height; 0.5
	/// for both centres the sprite.
	/// </summary>
	public float posFromLeft;//in value of (0-1)used when inBetween orientation is selected
	public float posFromBottom;//in value of (0-1)used when inBetween orientation is selected
	public float scaleX;//in value of (0-1) if( =0) then self;
	public float scaleY;//in value of (0-1) if( =0) then self;
	public float offsetX;//in value of (0-1) offset from side
	public float offsetY;//in value of (0-1) offset from top/down
	public Camera currCamera;
	public float z;
	
	
	/// <summary>
	/// World-space offsets derived from offsetX and offsetY in setPos.
	/// </summary>
	private float offsetXOfFinal;
	private float offsetYOfFinal;
	public bool setAutomatically=true;
	private float screenWidthInPixels ;
	private float screenHeightInPixels ;
	private float currScaleX;
	private float currScaleY;
	private float screenWidth;
	private float screenHeight;
	private Vector3 screenMin;
	private Vector3 screenMax;
	private Vector3 screenCenter;
	public bool Enable=true;
	
	/// <summary>
	/// Holds the computed corner position until the end of setPos.
	/// </summary>
	private Vector3 Temp = Vector3.zero;

	public enum orientation{

			left,
			right,
			top,
			bottom,
			leftTop,
			leftBottom,
			rightTop,
			rightBottom,
			center,
			inBetween,
			fullScreen
	};
	
	
	void Awake(){

			screenWidthInPixels =Screen.width;
			screenHeightInPixels =Screen.height;

		if(setAutomatically){
			setPos();
		}
	}
	
	void OnEnable(){
		
	}

	void FixedUpdate(){ // to set rect transform, do not erase
		if(!Enable){
			return;
		}

		if(screenWidthInPixels!=Screen.width || screenHeightInPixels!=Screen.height){
			screenWidthInPixels =Screen.width;
			screenHeightInPixels =Screen.height;
			
			setPos();
		}
	}
	void LateUpdate(){
		if(Time.timeScale>=0.1f){
			return;
		}

		if(Enable){
			if(screenWidthInPixels!=Screen.width || screenHeightInPixels!=Screen.height){
				print("set");
				screenWidthInPixels =Screen.width;
				screenHeightInPixels =Screen.height;
				
				setPos();
			}
		}
	}


	public void setPos(){
		// A Unity object compared with false tests for a missing or destroyed object, so
		// Camera.main is used as a fallback.
		if(currCamera==false && Camera.main){
			currCamera=Camera.main;
		}
		
		
		if(currCamera ==false){
			Debug.LogError("Assign an Orthographic Camera");
			return ;
		}
		
		// A perspective camera logs an error, and the sprite is left unplaced.
		if(!currCamera.isOrthoGraphic){
			Debug.LogError("Change Camera's Projection To Orthographic");
			return ;
		}

		
		//getting  width and height;
		currScaleX=transform.renderer.bounds.center.x-transform.renderer.bounds.min.x;
		// Half-extents of the renderer bounds (centre minus min). Adding them puts the sprite's
		// edge, not its centre, on the border; setScale recomputes them after rescaling.
		currScaleY=transform.renderer.bounds.center.y-transform.renderer.bounds.min.y;
		
		
		screenMin=currCamera.ScreenToWorldPoint(new Vector3(0,0,0));
		screenMax=currCamera.ScreenToWorldPoint(new Vector3(screenWidthInPixels,screenHeightInPixels,0));
		screenCenter=currCamera.ScreenToWorldPoint(new Vector3(screenWidthInPixels/2.0f,screenHeightInPixels/2.0f,0));
		
		// z is dropped so every placement below lands at world z 0.
		screenMin=new Vector3(screenMin.x,screenMin.y,0);
		screenMax=new Vector3(screenMax.x,screenMax.y,0);
		screenCenter=new Vector3(screenCenter.x,screenCenter.y,0);
		
		screenWidth=screenMax.x-screenMin.x;
		screenHeight=screenMax.y-screenMin.y;
		


		
		// Example: offsetX 0.1 with a world width of 10 gives an offset of 1 unit.
		offsetXOfFinal=offsetX*(screenMax.x-screenMin.x);
		offsetYOfFinal=offsetY*(screenMax.y-screenMin.y);
		
		


		if(myOrientation==orientation.center){
			setScale();
			transform.position=screenCenter;
		}
		

		else if(myOrientation==orientation.left){
			setScale();
			// Example: screenMin.x -5, half-width 0.5 and offset 1 give x = -3.5, so the left edge
			// sits 1 unit inside the screen.
			transform.position=new Vector3(screenMin.x+currScaleX+offsetXOfFinal,screenCenter.y,0);
		}
		
		else if(myOrientation==orientation.right){			
			setScale();
			transform.position=new Vector3(screenMax.x-currScaleX-offsetXOfFinal,screenCenter.y,0);
		}
		
		else if(myOrientation==orientation.top){
			setScale();
			transform.position=new Vector3(screenCenter.x,screenMax.y-currScaleY-offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.bottom){
			setScale();
			transform.position=new Vector3(screenCenter.x,screenMin.y+currScaleY+offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.leftTop){
			setScale();
			Temp=new Vector3(screenMin.x+currScaleX+offsetXOfFinal,screenMax.y-currScaleY-offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.leftBottom){
			setScale();
			Temp=new Vector3(screenMin.x+currScaleX+offsetXOfFinal,screenMin.y+currScaleY+offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.rightTop){
			setScale();
			Temp=new Vector3(screenMax.x-currScaleX-offsetXOfFinal,screenMax.y-currScaleY-offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.rightBottom){
			setScale();
			Temp=new Vector3(screenMax.x-currScaleX-offsetXOfFinal,screenMin.y+currScaleY+offsetYOfFinal,0);
		}
		
		else if(myOrientation==orientation.inBetween){
			setScale();
			// No half-extent is applied here, so the sprite's centre, not its edge, lands on the
			// fractional point.
			transform.position=new Vector3(screenMin.x+screenWidth*posFromLeft,screenMin.y+screenHeight*posFromBottom,0);
		}
		else if(myOrientation==orientation.fullScreen){
			transform.position=new Vector3(currCamera.transform.position.x,currCamera.transform.position.y,0);
			// 200 is the visible height (twice orthographicSize) times 100 pixels per unit.
			// Example: size 5 with a 1000-pixel-high texture gives scale 1; the X scale also
			// multiplies by the aspect ratio.
			float newScaleY=currCamera.orthographicSize*200/GetComponent<SpriteRenderer>().sprite.texture.height;
			float newScaleX=(currCamera.orthographicSize*200)*(Screen.width*1f/Screen.height)/GetComponent<SpriteRenderer>().sprite.texture.width;
			transform.localScale=new Vector3(newScaleX,newScaleY,1);
		}
		// For a corner, when getPosition is present, it gets Temp as its destination instead of
		// the object moving now. Otherwise Temp is applied.
		bool corner = myOrientation >= orientation.leftTop && myOrientation <= orientation.rightBottom;
		if(corner && this.gameObject.GetComponent<getPosition>() != null)
		{
			this.gameObject.GetComponent<getPosition>().DestinationPos = new Vector3(Temp.x,Temp.y,transform.position.z);
		}
		else if(corner)
		{
			transform.position=Temp;
		}
	}
	public void setScale(){
		
		float newScaleX=transform.localScale.x,newScaleY=transform.localScale.y;
		
		if(scaleX!=0){
			// Example: scaleX 0.5, a world width of 10 and a 500-pixel texture give
			// (0.5*10*100)/500 = 1. A scale value of 0 keeps the current scale.
			newScaleX=(scaleX*screenWidth*100)/GetComponent<SpriteRenderer>().sprite.texture.width;
		}
		
		if(scaleY!=0){
			
			newScaleY=(scaleY*screenHeight*100)/GetComponent<SpriteRenderer>().sprite.texture.height;
		}	
		if(isCircle){
			// A circle copies X into Y, so a set scaleY is overridden to keep the sprite round.
			newScaleY=newScaleX;
		}
		
		transform.localScale=new Vector3(newScaleX,newScaleY,1);	
		// Refreshes the half-extents from the new scale before setPos uses them for placement.
		currScaleX=transform.renderer.bounds.center.x-transform.renderer.bounds.min.x;
		currScaleY=transform.renderer.bounds.center.y-transform.renderer.bounds.min.y;	
	}
}
