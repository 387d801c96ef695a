/*
 * Drives a three-panel accordion menu. frame1, frame2 and frame3 start a move to a panel: they
 * turn off every collider, switch the button highlights to the target and play the slide
 * animations. switchFinish later commits the move by making nextFrame current and re-enabling only
 * that panel's colliders. cFrame is the panel shown and nextFrame the one being moved to, and they
 * differ only while a move is under way. Button presses go to pressReciver as a message name built
 * from the button number and the current panel.
 */
using UnityEngine;
using Common;

public class AccordionWndManager : MonoBehaviour {    
    public GameObject window;			
	public GameObject colliders1;		
	public GameObject colliders2;		
	public GameObject colliders3;		
	
	public GameObject[] button1; 
	public GameObject[] button2; 
	public GameObject[] button3; 
	
	public Animation animation1;
	public Animation animation2;	

    public GameObject pressReciver;
    
	/// <summary>
	/// Panel currently shown. Only switchFinish changes it, so during a slide it still names the
	/// old panel.
	/// </summary>
	private AccFrames cFrame;	
	private AccFrames nextFrame;	
		
	private string msgName = "buttonPressed";
	
	/// <summary>
	/// Gates frame3 only. When false, calls to frame3 do nothing.
	/// </summary>
	public bool isFrame3Active = true;
		
	public void OnEnable () 
	{
		// Re-applies button and collider state for cFrame, since OnDisable switched all colliders
		// off.
		frameChanged();
	}
	
	void OnDisable () 
	{
        // Skips when any collider group is missing or destroyed, because deactivateAllColliders
        // dereferences all three.
        if (colliders1 && colliders2 && colliders3)
            deactivateAllColliders();
	}
	
	public void frameChanged()
	{
		manageButtons(cFrame);		
		manageColliders(cFrame);
	}
	
	public void deactivateAllColliders()
	{
		colliders1.SetActiveRecursively(false);	
		colliders2.SetActiveRecursively(false);	
		colliders3.SetActiveRecursively(false);	
	}
	
	/// <summary>
	/// Each button array holds two states: index 0 is shown for the matching panel and index 1
	/// otherwise. All three are reset to index 1 first, then the one for type is flipped.
	/// </summary>
	public void manageButtons(AccFrames type)
	{
		button1[0].SetActiveRecursively(false);
		button1[1].SetActiveRecursively(true);
		
		button2[0].SetActiveRecursively(false);
		button2[1].SetActiveRecursively(true);
		
		button3[0].SetActiveRecursively(false);
		button3[1].SetActiveRecursively(true);

		switch (type)
		{
			case AccFrames.FRAME1:
			button1[0].SetActiveRecursively(true);
			button1[1].SetActiveRecursively(false);
			break;
			
			case AccFrames.FRAME2:
			button2[0].SetActiveRecursively(true);
			button2[1].SetActiveRecursively(false);
			break;
			
			case AccFrames.FRAME3:
			button3[0].SetActiveRecursively(true);
			button3[1].SetActiveRecursively(false);
			break;
		}		
	}
	
	public void manageColliders(AccFrames type)
	{
		deactivateAllColliders();
		
		switch (type)
		{
			case AccFrames.FRAME1:
					colliders1.SetActiveRecursively(true);
				break;
				
			case AccFrames.FRAME2:
					colliders2.SetActiveRecursively(true);
				break;
				
			case AccFrames.FRAME3:
					colliders3.SetActiveRecursively(true);
				break;
		}
	}
	
	/// <summary>
	/// Appends button number, underscore and panel number to msgName. For example, button 1 on
	/// FRAME2 sends buttonPressed1_2, which SendMessage delivers to the method of that name on
	/// pressReciver.
	/// </summary>
	public void pressedButton1()
	{		
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "1_1"); break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "1_2"); break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "1_3"); break;
		}	
	}
	
	public void pressedButton2()
	{		
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "2_1"); break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "2_2"); break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "2_3"); break;
		}	
	}
	
	public void pressedButton3()
	{		
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "3_1");break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "3_2");break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "3_3");break;
		}
	}
	
	public void pressedButton4()
	{				
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "4_1"); break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "4_2"); break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "4_3"); break;
		}
	}
	
	public void pressedButton5()
	{		
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "5_1"); break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "5_2"); break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "5_3"); break;
		}
	}
	
	public void pressedButton6()
	{		
		switch (cFrame)
		{
			case AccFrames.FRAME1: pressReciver.SendMessage(msgName + "6_1"); break;
			case AccFrames.FRAME2: pressReciver.SendMessage(msgName + "6_2"); break;
			case AccFrames.FRAME3: pressReciver.SendMessage(msgName + "6_3"); break;
		}
	}

	public void switchFinish()
	{
		// Does nothing when no move is pending, so repeated calls leave colliders as they are.
		if (cFrame != nextFrame)
		{
			cFrame = nextFrame;
			frameChanged();
		}		
	}
	
	public void frame3()
	{
		// From FRAME2 only animation2 runs, and from FRAME1 both run. animation1 slides between
		// panels 1 and 2, and animation2 between panels 2 and 3.
		if (isFrame3Active && cFrame != AccFrames.FRAME3)
		{			
			// Colliders stay off for the whole slide until switchFinish turns the target's back
			// on.
			deactivateAllColliders();
			
			nextFrame = AccFrames.FRAME3;
			manageButtons(nextFrame);
			
			switch (cFrame)
			{
				case AccFrames.FRAME2: animation2.Play("goup"); break;				
				case AccFrames.FRAME1: animation2.Play("goup"); animation1.Play("goup"); break;
			}
		}
	}
	
	public void frame2()
	{
		if (cFrame != AccFrames.FRAME2)
		{			
			deactivateAllColliders();
						
			nextFrame = AccFrames.FRAME2;
			manageButtons(nextFrame);

			switch (cFrame)
			{
				case AccFrames.FRAME3: animation2.Play("godown"); break;				
				case AccFrames.FRAME1: animation1.Play("goup"); break;
			}
		}		
	}
	
	public void frame1()
	{
		if (cFrame != AccFrames.FRAME1)
		{					
			deactivateAllColliders();
			
			nextFrame = AccFrames.FRAME1;
			manageButtons(nextFrame);

			switch (cFrame)
			{
				// From FRAME3 both animations go down, reversing frame3's move from FRAME1.
				case AccFrames.FRAME3: animation2.Play("godown"); animation1.Play("godown"); break;				
				case AccFrames.FRAME2: animation1.Play("godown"); break;
			}
		}
	}
	
}
