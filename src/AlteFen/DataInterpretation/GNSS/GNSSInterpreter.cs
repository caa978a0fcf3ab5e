/*
 * Base for interpreters that produce GNSSDataSample objects from raw messages.
 */
namespace AlteFen.DataInterpretation.GNSS
{
    public abstract class GNSSInterpreter : DataInterpreter<GNSSDataSample>
    {
    }
}
