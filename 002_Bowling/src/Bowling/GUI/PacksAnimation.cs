/*
 * Cycles through the packs objects every 4 seconds. ShowNext activates the next entry and moves it
 * to the front. One second later, Hide deactivates the entry before it, wrapping from first to
 * last.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Bowling.GUI
{
	public class PacksAnimation : MonoBehaviour
	{
		public List<GameObject> packs;
		public int Next = 0;
        int Hideindex = -1;
        public PacksAnimation() : base()
		{
		}

		public void OnEnable()
		{
			Next = 0;
			if (packs.Count >0){
				packs[0].gameObject.SetActive(true);
				packs[0].GetComponent<Animator>().StopPlayback();
                // ShowNext runs immediately and then every 4 seconds, until OnDisable cancels it.
                InvokeRepeating("ShowNext", 0, 4);
            }
		}

		public void OnDisable()
		{
			CancelInvoke();
		}

		public void ShowNext()
		{
			packs[Next].gameObject.SetActive(true);
			packs[Next].gameObject.transform.SetAsLastSibling();
            // The entry to hide is the previous one, or the last one when index 0 is shown. With a
            // single pack it is -1, so nothing is hidden.
            if (Next != 0)
            {
                Hideindex = Next - 1;
            }
            else
            {
                if (packs.Count >1)
                {
                    Hideindex = packs.Count - 1;
                }
                else
                {
                    Hideindex = -1;
                }
            }
			Next++;
		// Trace for 3 packs: showing index 2 sets Hideindex to 1 and wraps Next to 0; the next
		// call shows 0 and hides 2.
		if (Next > packs.Count - 1) {
				Next = 0;
                if (packs.Count > 2)
                {
                    Hideindex = packs.Count - 2;
                }
                
            }
            if (Hideindex != -1)
            {
                // Hide reads Hideindex one second later, which is well before the next 4-second
                // ShowNext call changes it.
                InvokeExtension.BetterInvoke(this, Hide, 1f);
            }
               

	}
		public void Hide(){
			packs[Hideindex].gameObject.SetActive(false);
		}
	}
}
