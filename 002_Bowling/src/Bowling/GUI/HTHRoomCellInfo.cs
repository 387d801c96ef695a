using System;
using Models;
using UISystem;
using UnityEngine;

namespace Bowling.GUI
{
    /// <summary>
    /// Rules panel of a lobby room card: the room's conditions and recommended balls, with a back
    /// button that closes it.
    /// </summary>
    public class HTHRoomCellInfo : MonoBehaviour
    {
        [SerializeField]
        private HTHRoomInfoConditions _conditions;
        [SerializeField]
        private HTHBallRecomendation[] _balls;
        [SerializeField]
        private UIButton _btnBack;

        public Action<HTHRoomCellInfo> OnBackClicked;

        private void OnEnable()
        {
            _btnBack.OnClick += HandleBackClick;
        }

        private void OnDisable()
        {
            _btnBack.OnClick -= HandleBackClick;
        }

        /// <summary>
        /// Tiles past the room's recommended balls are hidden.
        /// </summary>
        public void Setup(mdl_Room_Date data, FloatingMenu menu)
        {
            _conditions.Setup(data);
            int count = data.recommended_balls == null ? 0 : data.recommended_balls.Count;
            for (int i = 0; i < _balls.Length; ++i)
            {
                _balls[i].gameObject.SetActive(i < count);
                if (i < count)
                {
                    _balls[i].Setup(menu, data.recommended_balls[i]);
                }
            }
        }

        public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
        {
            _conditions.SetupVisual(visualData);
        }

        private void HandleBackClick()
        {
            if (OnBackClicked != null)
                OnBackClicked(this);
        }
    }
}
