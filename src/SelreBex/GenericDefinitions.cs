/*
 * Gives company and application folder names for each operating system. GetCompanyFolderName picks
 * its name by OSType, and GetApplicationFolderName reads from one of two dictionaries keyed by
 * ApplicationType. An OSType other than WINDOWS or LINUX, or an application missing from the
 * chosen dictionary, yields an empty string instead of an exception.
 */
using System;
using System.Collections.Generic;

namespace SelreBex;

public static class GenericDefinitions
{
    public static string CompanyName { get; } = "SelreBex Elektronik GmbH";
    /// <summary>
    /// This field is public and not readonly, so any code can replace it or change its entries. For
    /// Windows, GetApplicationFolderName then returns whatever the dictionary holds at that moment.
    /// </summary>
    public static Dictionary<ApplicationType, string> ApplicationNames = new()
    {
        { ApplicationType.EthernetLogger, "Ethernet Logger" },
        { ApplicationType.ADMADataLoggerCLI, "ADMA Data Logger CLI" },
        { ApplicationType.ADMADataLogger, "ADMA Data Logger" },
        { ApplicationType.ADMAPP, "ADMA PP" },
        { ApplicationType.ADMADataConverter, "ADMA Data Converter" },
        { ApplicationType.MATLABDataLogger, "MATLAB Data Logger" },
        { ApplicationType.Unknown, "Unkown" }
    };
    public static Dictionary<ApplicationType, string> linuxApplicationFolderName = new()
    {
        { ApplicationType.EthernetLogger, "ethernet-logger" },
        { ApplicationType.ADMADataLoggerCLI, "adma-data-logger-CLI" },
        { ApplicationType.ADMADataLogger, "adma-data-logger" },
        { ApplicationType.ADMAPP, "adma-pp" },
        { ApplicationType.ADMADataConverter, "adma-data-converter" },
        { ApplicationType.MATLABDataLogger, "MATLAB-data-logger" },
        { ApplicationType.Unknown, "Unkown" }
    };

    public static string GetCompanyFolderName(OSType oS = OSType.WINDOWS)
    {
        switch (oS)
        {
            case OSType.WINDOWS:
                return CompanyName;
            case OSType.LINUX:
                return "selrebex";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Example: EthernetLogger with the default OSType gives "Ethernet Logger", and with LINUX
    /// gives "ethernet-logger".
    /// </summary>
    public static string GetApplicationFolderName(ApplicationType application, OSType oS = OSType.WINDOWS)
    {
        switch (oS)
        {
            case OSType.WINDOWS:
                if (ApplicationNames.ContainsKey(application)) return ApplicationNames[application];
                else return String.Empty;
            case OSType.LINUX:
                if (linuxApplicationFolderName.ContainsKey(application)) return linuxApplicationFolderName[application];
                else return string.Empty;
            default:
                return string.Empty;
        }
    }
}
