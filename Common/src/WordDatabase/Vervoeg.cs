namespace WordDatabase
{
    /// <summary>
    /// Word type, stored and passed on as one character (the editor writes (char)Type into the
    /// conjugation parameter "$$$Woord|T|...").
    /// </summary>
    public enum edVervoegenType
    {
        VERVOEGEN_ONBEKEND = 'O',
        VERVOEGEN_WW = 'W',
        VERVOEGEN_ZNW = 'Z',
        vervoegenBvnw = 'B'
    }

    /// <summary>
    /// The forms of one word. Verb: OTT1 ik, OTT2 jij/hij, OTT3 wij (meervoud), OVT verleden tijd,
    /// OTTT 3e persoon, VTT voltooid deelwoord, HELP hulpwerkwoord ('H' hebben, 'Z' zijn, '0' geen).
    /// Noun: OTT1 meervoud, OTT2 verkleinwoord, OTT3 verkleinwoord meervoud. Adjective: OTT1
    /// verbogen, OTT2 onverbogen, OTT3 vergrotende trap, OVT/OTTT overtreffende trap (onverbogen/verbogen).
    /// </summary>
    public class Vervoeg
    {
        public edVervoegenType Type = edVervoegenType.VERVOEGEN_ONBEKEND;
        public string Woord = string.Empty;
        public string OTT1 = string.Empty;
        public string OTT2 = string.Empty;
        public string OTT3 = string.Empty;
        public string OVT = string.Empty;
        public string OTTT = string.Empty;
        public string VTT = string.Empty;
        public char HELP;
        public string IPA1 = string.Empty;
        public string IPA2 = string.Empty;
        public string IPA3 = string.Empty;
        public char scheid;
    }
}
