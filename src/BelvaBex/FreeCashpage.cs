using UnityEngine;

namespace BelvaBex
{
    public class FreeCashpage : MonoBehaviour
    {
        public void CheckClaimButtonAvailablity()
        {
        }
    }
}
