/*
 * Displays one integer as text on its label; UICounter uses one instance per digit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UISystem
{
    public class UISimpleCounter : MonoBehaviour
    {
        [SerializeField]
        private Text _lblValue       = null;
        
        public void SetValue(int value)
        {
            _lblValue.text = value.ToString();
        }
    }
}
