/*
 * Keeps a per-instance copy of the material's _Alpha texture and stamps alphaBrush into it at the
 * positions of player and, if set, playerE. Stamping runs every frame while initializing, then
 * only until both have stayed still for more than maxUpdateCnt frames. Every CheckTimeInterval
 * seconds the share of inner pixels with alpha under alphaClearanceValue is reported to
 * Singleton<T_LevelMgr>, and a clearance event is dispatched once the rate it returns reaches 100.
 */
using UnityEngine;

public class MaskController : MonoBehaviour {

	public float playerXOffset;
	/// <summary>
	/// 1 makes player's brush add alpha and any other value makes it subtract; playerE always
	/// subtracts.
	/// </summary>
	public int eraseMode = 1;
	public float playerYOffset = 5.0f;
	public int maxUpdateCnt;
	public float playerXRatio = 0.75f;
	public float playerYRatio = 0.75f;
	public int maxInitCnt = 15;
	public float alphaClearanceValue = 0.5f;
	public int m_iWidthOffset = 1;
	public int m_iHeightOffset = 1;

	private float CheckTimeInterval = 2f;

	private Texture originalAlphaTexture;
	private Texture2D alphaTexture;
	private int textureWidth;
	private int textureHeight;
	
	public Texture2D alphaBrush;
	private int brushWidth;
	private int brushHeight;

	private int curFrameTimes;

	public Transform player;
	public Transform playerE;

	private float playerX;
	private float playerY;
	private float playerEX;
	private float playerEY;

	private bool bInitializing;
	private int iInitCnt;

	private bool isClear;

	private float CurCheckTime;
	// Use this for initialization
	void Start () {
		MeshRenderer render = this.GetComponent<MeshRenderer>();		
		originalAlphaTexture = render.material.GetTexture("_Alpha");	
		// Painting goes into this copy, leaving the referenced texture asset unchanged.
		alphaTexture = Instantiate(originalAlphaTexture) as Texture2D;
		render.material.SetTexture("_Alpha", alphaTexture);

		textureWidth = alphaTexture.width;
		textureHeight = alphaTexture.height;

		brushWidth = alphaBrush.width;
		brushHeight = alphaBrush.height;
		render.sortingLayerName = "Mask";

		curFrameTimes = 0;

		bInitializing = true;
		iInitCnt = 0;

		isClear = false;
	}
	
	// Update is called once per frame
	void Update () {

		CurCheckTime += Time.deltaTime;

		if (CurCheckTime > CheckTimeInterval)
		{
			CurCheckTime = 0;
			checkMistPercent();		
		}

		if(bInitializing)
		{
			// For the first maxInitCnt frames the idle limit below is ignored.
			iInitCnt++;
			if(iInitCnt >= maxInitCnt)
			{
				bInitializing = false;
			}
		}
		
		float disX = player.position.x*(this.transform.localScale.x+playerXOffset) - playerX;
		float disY = player.position.y*(this.transform.localScale.y+playerYOffset) - playerY;
		// Movement is measured in the same scaled coordinates stored in playerX/playerY at the
		// last stamp; a change over 0.01 on either axis restarts the idle count.
		if(Mathf.Abs(disX) > 0.01f || Mathf.Abs(disY) > 0.01f)
		{
			curFrameTimes = 0;
		}
		
		// playerE is only compared when player's check left the count above zero; a zero count
		// needs no further reset.
		if(playerE != null && curFrameTimes > 0)
		{
			disX = playerE.position.x*(this.transform.localScale.x+playerXOffset) - playerEX;
			disY = playerE.position.y*(this.transform.localScale.y+playerYOffset) - playerEY;
			if(Mathf.Abs(disX) > 0.01f || Mathf.Abs(disY) > 0.01f)
			{
				curFrameTimes = 0;
			}
		}

		// Example with maxUpdateCnt 2: still frames stamp at counts 0, 1 and 2, then the count
		// reaches 3 and stamping stops until something moves.
		if(!bInitializing && curFrameTimes > maxUpdateCnt)
		{
			return;
		}
		else
		{
			curFrameTimes++;
		}
	
		playerX = player.position.x*(this.transform.localScale.x+playerXOffset);
		playerY = player.position.y*(this.transform.localScale.y+playerYOffset);
		
		// Maps the scaled position to the brush's lower-left texel, with 0 at the texture centre;
		// e.g. width 256, brush 32, playerX 7.5, ratio 0.75 gives 10 + 128 - 16 = 122.
		int originX = (int)(playerX / playerXRatio + (textureWidth * 0.5f) - (brushWidth * 0.5f));
		int originY = (int)(playerY / playerYRatio + (textureHeight * 0.5f) - (brushHeight * 0.5f));

		int originEX = 0;
		int originEY = 0;
		if(playerE != null)
		{
			playerEX = playerE.position.x*(this.transform.localScale.x+playerXOffset);
			playerEY = playerE.position.y*(this.transform.localScale.y+playerYOffset);
			
			originEX = (int)(playerEX / playerXRatio + (textureWidth * 0.5f) - (brushWidth * 0.5f));
			originEY = (int)(playerEY / playerYRatio + (textureHeight * 0.5f) - (brushHeight * 0.5f));		
		}

		// Every texel is visited, but only those inside a brush rectangle are changed, using the
		// brush pixel at the same offset from the rectangle's origin.
		for(int x = 0; x < textureWidth; x++){
			for(int y = 0; y < textureHeight; y++){
				
				if(eraseMode == 1){
					if(x >= originX && x < originX + brushWidth && y >= originY && y < originY + brushHeight){
						Color brushColor = alphaBrush.GetPixel(x - originX, y - originY);
						if(brushColor.a >= 0){
							Color baseColor = alphaTexture.GetPixel(x, y);
							baseColor.a += brushColor.a;
							alphaTexture.SetPixel(x, y, baseColor);
						}
					}
				}else{
					if(x >= originX && x < originX + brushWidth && y >= originY && y < originY + brushHeight){
						Color brushColor = alphaBrush.GetPixel(x - originX, y - originY);
						if(brushColor.a >= 0){
							Color baseColor = alphaTexture.GetPixel(x, y);
							baseColor.a -= brushColor.a;
							alphaTexture.SetPixel(x, y, baseColor);
						}
					}
				}
				if(playerE != null && x >= originEX && x <originEX + brushWidth && y >= originEY && y < originEY + brushHeight)
				{
						Color brushColor = alphaBrush.GetPixel(x - originEX,y - originEY);
						if(brushColor.a >= 0){
							Color baseColor = alphaTexture.GetPixel(x, y);
							baseColor.a -= brushColor.a;
							alphaTexture.SetPixel(x, y, baseColor);
						}
				}
				
			}
		}
		
		alphaTexture.Apply();
	}

	private void checkMistPercent()
	{
		float clearedCnt = 0;
		
		// The loops skip a border of m_iWidthOffset columns and m_iHeightOffset rows on each side,
		// matching the area used as the denominator in checkClearPercent.
		for(int i = m_iWidthOffset; i< textureWidth - m_iWidthOffset; i++)
		{
			for(int j = m_iHeightOffset; j < textureHeight - m_iHeightOffset ; j++)
			{
				Color baseColor = alphaTexture.GetPixel(i, j);
				if(baseColor.a < alphaClearanceValue)
				{
					clearedCnt++;
				}
			}
		}
		checkClearPercent(clearedCnt);
	}

	bool IsPixelCleared(int x, int y, float alpha)
	{
		if(x <= m_iWidthOffset || x >= textureWidth -m_iWidthOffset) return false;
		if(y <= m_iHeightOffset || y >= textureHeight - m_iHeightOffset) return false;
		return alpha < alphaClearanceValue;
	}

	private void checkClearPercent(float clearedCnt)
	{
		if(!isClear)
		{
			// Example: a 100x100 texture with offsets 1 has 98*98 = 9604 inner pixels; 4802
			// cleared gives 50 percent.
			float percent = (clearedCnt*100)/((textureWidth - 2 * m_iWidthOffset) *(textureHeight - 2 * m_iHeightOffset));
			int percentage = Mathf.Min(100,(int)percent);
			int clearedRate = 0;
			if(Singleton<T_LevelMgr>.Instance)
			{
				clearedRate = Singleton<T_LevelMgr>.Instance.UpdateMaskRate(percentage);
				if(clearedRate >= 100)
				{
					// Setting isClear stops further reports, so the event is dispatched at most
					// once.
					isClear = true;
					//every mask is cleared. 
					//trigger new event. 
					TriggerEvent e = new TriggerEvent(TriggerEvent.EVENT_LEVEL_MASK_CLEARANCE,0,0);
					Singleton<T_EventMgr>.Instance.dispatchEvent(e);	
				}
			}
		}
	}
}
