using System;
using System.Collections.Generic;

namespace SelreBex;

[Serializable]
public class DeviceNotAcceptedException : Exception
{
    private List<DeviceType> _acceptableDevices = new List<DeviceType>();
    /// <summary>
    /// Returns a copy, so callers cannot change the stored list. It is empty when the exception
    /// was built by any constructor other than the list one.
    /// </summary>
    public IEnumerable<DeviceType> AcceptableDevices => _acceptableDevices.ToArray();

    public DeviceNotAcceptedException() { }
    public DeviceNotAcceptedException(string message) : base(message) { }
    public DeviceNotAcceptedException(string message, Exception inner) : base(message, inner) { }

    /// <summary>
    /// No message is passed to the base class, so Message is the default text.
    /// </summary>
    public DeviceNotAcceptedException(List<DeviceType> acceptableDevices)
    {
        _acceptableDevices = acceptableDevices;
    }


    protected DeviceNotAcceptedException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
