using UnityEngine;
using UnityEngine.UI;

namespace BelvaBex
{
    /// <summary>
    /// The free-cash page shown before the level-complete page. Its free claim is offered once each time
    /// the page opens.
    /// </summary>
    public class FreeCashpage : MonoBehaviour
    {
        [SerializeField]
        Button ClaimButton;

        void Awake()
        {
            ClaimButton.onClick.AddListener(() => ClaimButton.interactable = false);
        }

        public void CheckClaimButtonAvailablity()
        {
            ClaimButton.interactable = true;
        }
    }
}
