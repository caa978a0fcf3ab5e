/*
 * Base for interpreters that turn one raw byte message into a sample of type DS.
 */
namespace AlteFen.DataInterpretation
{
    public abstract class DataInterpreter<DS> where DS : DataSample
    {
        public abstract DS CreateDataSample(byte[] rawData);
    }
}
