/*
 * Holds one scoreboard row's level text, name, avatar, frame cells and timer, plus three badge
 * variants; SetCards shows the star and picture pair matching a service type and hides the other
 * two.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class TopUIPlayerManager : MonoBehaviour
	{
		public Text lvl;

		public StarCard gold;

		public StarCard silver;

		public StarCard regular;

		public LoadDLCIconuGUI avatar;

		public GameObject username;

		public List<TopUIFrame> frames;

		public Image timer;

		public void SetCards(ServiceType i)
		{

            // Values other than None, CombinedGold and CombinedSilver fall through and leave all
            // pairs unchanged.
            switch (i)
            {
				case ServiceType.None:

					regular.star.SetActive(true);
					regular.userpic.SetActive(true);

					gold.star.SetActive(false);
					gold.userpic.SetActive(false);

					silver.star.SetActive(false);
					silver.userpic.SetActive(false);
					break;

				case ServiceType.CombinedGold:
					regular.star.SetActive(false);
					regular.userpic.SetActive(false);

					gold.star.SetActive(true);
					gold.userpic.SetActive(true);

					silver.star.SetActive(false);
					silver.userpic.SetActive(false);
					break;

				case ServiceType.CombinedSilver:
					regular.star.SetActive(false);
					regular.userpic.SetActive(false);

					gold.star.SetActive(false);
					gold.userpic.SetActive(false);

					silver.star.SetActive(true);
					silver.userpic.SetActive(true);
					break;
            }
        }

		/// <summary>
		/// Paired star and user picture objects for one badge variant, toggled together by
		/// SetCards.
		/// </summary>
		[Serializable]
		public class StarCard
		{
			public GameObject star;

			public GameObject userpic;
		}
	}
}
