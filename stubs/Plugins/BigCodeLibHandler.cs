// Stand-in for the maker's second native library: toasts, WhatsApp share and the promo code dialog.
using System;
using UnityEngine;

public class BigCodeLibHandler : MonoBehaviour
{
    public static BigCodeLibHandler Instance;
    /// <summary>The promo code the dialog accepts, and the cash it gifts.</summary>
    public string PromoCode;
    public int PromoGift;

    void Awake()
    {
        Instance = this;
    }

    public void ShowToast(string message)
    {
        Engine.Print("toast: " + message);
    }

    public void WhatsAppShare()
    {
        Application.OpenURL("whatsapp://send?text=" + Uri.EscapeDataString("https://play.google.com/store/apps/details?id=" + Application.identifier));
    }

    /// <summary>The dialog reads the code as the next line of input.</summary>
    public void EnterPromoCode()
    {
        string code = Console.ReadLine();
        if (!string.IsNullOrEmpty(PromoCode) && code != null && code.Trim() == PromoCode)
        {
            PluginManager.Instance.OnPromoCodeSuccess(PromoGift);
        }
        else
        {
            ShowToast("Invalid Promo Code");
        }
    }
}
