/*
 * Watches the device's public IP address and tells when it changes.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IIpAddressMonitorService
    {
        IObservable<IpChangedData> WhenIpChanged { get; }

        string CurrentIp { get; set; }

        void Init();
    }
}
