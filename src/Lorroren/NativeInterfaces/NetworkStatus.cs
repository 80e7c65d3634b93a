/*
 * Network states numbered 0 to 2: not connected, carrier or Wi-Fi.
 */
using UnityEngine;

namespace Lorroren.NativeInterfaces {
    public enum NetworkStatus {
        NotConnected,
        Carrier,
        Wifi
    }
}
