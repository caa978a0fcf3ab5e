/*
 * Builds the program line of a text file header: the application name, then its version, then a
 * line break. ToString starts a new builder on each call, so the text always reflects the two
 * values given to the constructor.
 */
using System;
using System.Text;

namespace SelreBex.DataIO.FileIO.ADMA
{
    /// <summary>
    /// Implementation eines ADMA Headers für ein GSDA File
    /// </summary>
    public class ADMAASCIIHeader
    {
        public ApplicationType ExecutingProgram { get; }
        public Version ProgramVersion { get; }
        public ADMAASCIIHeader(ApplicationType executingProgram, Version programVersion)
        {
            this.ExecutingProgram = executingProgram;
            this.ProgramVersion = programVersion;
        }

        public override string ToString()
        {
            StringBuilder builder = new(100);
            this.appendProgramInformation(builder);
            return builder.ToString();
        }

        private void appendProgramInformation(StringBuilder builder)
        {
            switch (this.ExecutingProgram)
            {
                // "Ethernet Logger " ends with a space but "ADMA-PP" does not, so a version of
                // 1.2.3 gives "Ethernet Logger 1.2.3" and "ADMA-PP1.2.3".
                case ApplicationType.EthernetLogger:
                    builder.Append("Ethernet Logger ");
                    break;
                case ApplicationType.ADMAPP:
                    builder.Append("ADMA-PP");
                    break;
                // Any other application type throws, which makes ToString itself throw for that
                // header.
                default: throw new Exception();
            }
            
            builder.AppendLine($"{this.ProgramVersion}");
        }
    }
}
