/*
 * Scrolls a material's texture offset at uvAnimationRate per second. In replay mode it derives the
 * offset from the replayed frame instead, so the scroll stays in step with the replay.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{	
	public int materialIndex = 0;
	public Vector2	uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string	textureName = "_MainTex";
	
	public RunPsycsTest test;
	public ReplayerInterfaceManager replayMan;
	
	Vector2	uvOffset = Vector2.zero;
	
	void LateUpdate() 
	{
		if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
		{
			uvOffset += ( uvAnimationRate * Time.deltaTime );
			if(GetComponent<Renderer>().enabled == true)
			{
				GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
			}
		}
		else 
		{
			if (replayMan.curRecordId != -1)
			{
				// Rate × frame × fixed step: rate (1,0), frame 100 and step 0.02 give (2,0).
				// Nothing updates while curRecordId is -1.
				int curFrame = replayMan.replayManagers[replayMan.curRecordId].getCurFrame();			
				uvOffset = ( uvAnimationRate * curFrame * Time.fixedDeltaTime );
				if(GetComponent<Renderer>().enabled == true)
				{				
					GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
				}
			}
		}
	}
}
