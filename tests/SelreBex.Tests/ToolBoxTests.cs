/*
 * Checks the static helpers: display texts for ADMA types, serial numbers, format IDs and
 * data-link IDs, and the mapping between format and data-link IDs. Also covers unit conversion and
 * unit names, folder names for each operating system, flag helpers on the interface
 * configurations, and the text of the ASCII file header. Unknown enum values are passed in on
 * purpose to show the fallback results: a placeholder text, an empty string or an exception.
 */
using System.Runtime.CompilerServices;
using SelreBex.DataIO.FileIO.ADMA;
using Xunit;

namespace SelreBex.Tests;

public class ToolBoxTests
{
    [Fact]
    public void AdmaToolBoxGivesTextsAndMapsFormatsAndDataLinks()
    {
        Assert.Equal("ADMA G Pro+", AdmaToolBox.AdmaTypeToString(ADMAType.ADMA_G_Pro_P));
        // The undefined type 99 falls back to "ADMA N/A".
        Assert.Equal("ADMA N/A", AdmaToolBox.AdmaTypeToString((ADMAType)99));
        Assert.Equal("20999", AdmaToolBox.AdmaSNToString(20999));
        // From 21000 on, a hyphen follows the first two digits; 20999 is written plain.
        Assert.Equal("21-000", AdmaToolBox.AdmaSNToString(21000));
        Assert.Equal("AddOn Delta", AdmaToolBox.FormatIDToString(FormatID.AddOnDelta));
        Assert.Equal("UNKNOWN", AdmaToolBox.FormatIDToString((FormatID)99));
        // `AddOnMultiDelta` shares the text "AddOnDelta".
        Assert.Equal("AddOnDelta", AdmaToolBox.DataLinkIDToString(ADMADataLinkID.AddOnMultiDelta));
        Assert.Equal("SR", AdmaToolBox.DataLinkIDToString(ADMADataLinkID.SRData));
        // `GNSSRawData` has no arm in the switch expression, so the call throws
        // `SwitchExpressionException`.
        Assert.Throws<SwitchExpressionException>(() => AdmaToolBox.DataLinkIDToString(ADMADataLinkID.GNSSRawData));

        // Every format except `UNKNOWN` must survive the round trip from format to data link and
        // back.
        foreach (var formatID in Enum.GetValues<FormatID>().Where(f => f != FormatID.UNKNOWN))
        {
            Assert.Equal(formatID, AdmaToolBox.GetFormatID(AdmaToolBox.GetDataLinkID(formatID)));
        }
        // Mapping data links to formats is many-to-one, because `AddOnMultiDelta` also maps to
        // `AddOnDelta`.
        Assert.Equal(FormatID.AddOnDelta, AdmaToolBox.GetFormatID(ADMADataLinkID.AddOnMultiDelta));
        Assert.ThrowsAny<Exception>(() => AdmaToolBox.GetFormatID(ADMADataLinkID.GNSSRawData));
        Assert.ThrowsAny<Exception>(() => AdmaToolBox.GetDataLinkID(FormatID.UNKNOWN));
    }

    [Fact]
    public void UnitToolBoxConvertsListedPairsAndNamesUnits()
    {
        // Only the listed pairs convert. For example, m/s to km/h multiplies by 3.6, so 10 becomes
        // 36.
        Assert.Equal(36m, UnitToolBox.UnitConversion(10m, Unit.MeterPerSec, Unit.KMPerHour));
        // Rounded to 10 places because the reverse conversion need not come out at exactly 10.
        Assert.Equal(10m, Math.Round(UnitToolBox.UnitConversion(36m, Unit.KMPerHour, Unit.MeterPerSec), 10));
        // 2 g × 9.81 = 19.62 m/s².
        Assert.Equal(19.62m, UnitToolBox.UnitConversion(2m, Unit.g, Unit.MeterPerSec2));
        // Converting a unit to itself, or a pair that is not listed such as degrees to radians,
        // throws instead of passing the value through.
        Assert.Throws<UnitConversionInvalidException>(() => UnitToolBox.UnitConversion(1m, Unit.g, Unit.g));
        Assert.Throws<UnitConversionInvalidException>(() => UnitToolBox.UnitConversion(1m, Unit.Deg, Unit.Rad));

        Assert.Equal("°/s²", UnitToolBox.UnitToString(Unit.DegPerSec2));
        Assert.Equal(Unit.KMPerHour, UnitToolBox.StringToUnit("km/h"));
        // Unknown text maps to `Unit.none`.
        Assert.Equal(Unit.none, UnitToolBox.StringToUnit("furlong"));
        // Every unit survives the round trip through its text, so no two units share a name.
        Assert.All(Enum.GetValues<Unit>(), unit => Assert.Equal(unit, UnitToolBox.StringToUnit(UnitToolBox.UnitToString(unit))));
    }

    [Fact]
    public void GenericDefinitionsNameFoldersPerOperatingSystem()
    {
        // Without an OS argument the spaced name is returned, while LINUX gives a lowercase,
        // hyphenated name.
        Assert.Equal("ADMA Data Logger CLI", GenericDefinitions.GetApplicationFolderName(ApplicationType.ADMADataLoggerCLI));
        Assert.Equal("adma-data-logger-CLI", GenericDefinitions.GetApplicationFolderName(ApplicationType.ADMADataLoggerCLI, OSType.LINUX));
        // An undefined OS value gives an empty string rather than an exception.
        Assert.Equal(string.Empty, GenericDefinitions.GetApplicationFolderName(ApplicationType.ADMAPP, (OSType)7));
        Assert.Equal(GenericDefinitions.CompanyName, GenericDefinitions.GetCompanyFolderName());
        Assert.Equal("selrebex", GenericDefinitions.GetCompanyFolderName(OSType.LINUX));
        Assert.Equal(string.Empty, GenericDefinitions.GetCompanyFolderName((OSType)7));
    }

    [Fact]
    public void InterfaceConfigsAreComparedAndCountedAsFlags()
    {
        var slim = ADMAInterfaceConfigs.ADMAInterfaceConfigurations[ADMAType.ADMA_SLIM];

        // The SLIM configuration has three interface flags set, and the plain ADMA configuration
        // has eleven.
        Assert.Equal(3, slim.CountFlagsSet());
        Assert.Equal(11, ADMAInterfaceConfigs.ADMAInterfaceConfigurations[ADMAType.ADMA].CountFlagsSet());
        // True when at least one flag is shared, even if the other flags differ.
        Assert.True(slim.EqualOneOrMoreFlag(ADMAInterface.CAN1 | ADMAInterface.CAN2));
        Assert.False(slim.EqualOneOrMoreFlag(ADMAInterface.Modem));
        // Comparing against a value of another enum type gives false.
        Assert.False(ADMAInterface.COM.EqualOneOrMoreFlag(VersionElement.Major));
        // Gives 1 when the value is exactly the one given flag and 0 when it is a different single
        // flag. Gives −1 when the value holds several flags, as the SLIM configuration does.
        Assert.Equal(1, ADMAInterface.COM.HasOneFlag(ADMAInterface.COM));
        Assert.Equal(0, ADMAInterface.CAN1.HasOneFlag(ADMAInterface.COM));
        Assert.Equal(-1, slim.HasOneFlag(ADMAInterface.COM));
        // `ADMA_MICRO` has no entry, so callers must check for the key before indexing.
        Assert.False(ADMAInterfaceConfigs.ADMAInterfaceConfigurations.ContainsKey(ADMAType.ADMA_MICRO));
    }

    [Fact]
    public void ASCIIHeaderNamesKnownProgramsOnly()
    {
        // Ethernet Logger shows the name, a space and a three-part version, ending with a newline.
        Assert.Equal("Ethernet Logger 1.2.3" + Environment.NewLine, new ADMAASCIIHeader(ApplicationType.EthernetLogger, new Version(1, 2, 3)).ToString());
        // ADMAPP gives "ADMA-PP" directly followed by the two-part version, with no space.
        Assert.Equal("ADMA-PP4.0" + Environment.NewLine, new ADMAASCIIHeader(ApplicationType.ADMAPP, new Version(4, 0)).ToString());
        // Types that have no header text throw, here `ADMADataLogger`.
        Assert.ThrowsAny<Exception>(() => new ADMAASCIIHeader(ApplicationType.ADMADataLogger, new Version(1, 0)).ToString());
    }
}
