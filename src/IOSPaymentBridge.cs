/*
 * Forwards purchase requests to native iOS functions linked into the app. Each CreatePayment
 * overload initializes payment first, then buys either by a numeric product or by a product id
 * string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSPaymentBridge
{
    [DllImport("__Internal")]
    private static extern void _InitPayment();

    [DllImport("__Internal")]
    private static extern void _Buy(int productID);

    [DllImport("__Internal")]
    private static extern void _BuyByID(string productID);

    public static void CreatePayment(int param)
    {
        _InitPayment();
        _Buy(param);
    }

    public static void CreatePayment(string param)
    {
        _InitPayment();
        _BuyByID(param);
    }
}
