/*
 * Enumerates every kind of action the program can carry out. Each member gets its metadata from
 * attributes rather than code: XmlEnum fixes the exact text that XmlSerializer reads and writes
 * for the member, EnumDescription holds the Dutch display text, EnumGroup pairs
 * typeof(ActionGroup) with a group name, and most members carry a MaximumAllowed count of 1 or 16.
 * Some members are also marked UserChoosable. Values fall in blocks of hundreds: Audio 0–3, Common
 * 100–112, Text 200–236, Symbol 300–324, Synthesizer 400–414, Control 500–580, Domotica 600–620,
 * and so on up to Settings at 10001–10007. Group membership comes only from the EnumGroup string,
 * never from the number or the name prefix. Unknown is -1, has no XmlEnum, and so serializes under
 * its own member name.
 */
namespace AltaNex.NET.DataStructure
{
	using System.Xml.Serialization;

	/// <summary>
	/// Enumeration for the type of actions i can excude
	/// </summary>
	public enum ActionType
	{
        /// <summary>
        /// geen waarde
        /// </summary>
        [EnumDescription("(geen)")]
		Unknown = -1,
        /// <summary>
        /// Play wav file
        /// </summary>
        [XmlEnum("AudioPlayWAVFile")]
        [EnumDescriptionAttribute("Speel geluidsbestand af")]
        [EnumGroup(typeof(ActionGroup), "Audio")]
        [MaximumAllowed( 16 )]
        AudioPlayWAVFile = 0,
        /// <summary>
        /// Recording wav file
        /// </summary>
        [XmlEnum("AudioRecordingWAVFile")]
        [EnumDescriptionAttribute("Geluidsopname actief")]
        [EnumGroup(typeof(ActionGroup), "Audio")]
        [MaximumAllowed(1)]
        AudioRecordingWAVFile = 3,
		/// <summary>
		/// Play wav file voor de invoer-cel
		/// </summary>
        [XmlEnum("AudioPlayWAVFileCell")]
        [EnumDescriptionAttribute("Geluidsopname auditieve cel")]
        [EnumGroup(typeof(ActionGroup), "Audio")]
        [MaximumAllowed(1)]
        AudioPlayWAVFileCell = 1,
		/// <summary>
		/// Play wav file voor de invoer-Rij
		/// </summary>
        [XmlEnum("AudioPlayWAVFileRow")]
        [EnumDescriptionAttribute("Geluidsopname auditieve rij")]
        [EnumGroup(typeof(ActionGroup), "Audio")]
        [MaximumAllowed(1)]
        AudioPlayWAVFileRow = 2,
        /// <summary>
        /// Naar pagina gaan
        /// </summary>
        [XmlEnum("CommonNavigateToPage")]
        [UserChoosableAttribute]
        [T3Attribute]
		[ToGoAttribute]
        [EnumDescriptionAttribute("Navigeer naar pagina")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        [ToolTipAttribute("Bladverwijzer")]
        CommonNavigateToPage = 100,
        /// <summary>
        /// Terug gaan
        /// </summary>
        [XmlEnum("CommonNavigateBack")]
        [UserChoosableAttribute]
        [T3Attribute]
		[ToGoAttribute]
        [EnumDescriptionAttribute("Navigeer terug")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonNavigateBack = 101,
        /// <summary>
        /// Volume harder
        /// </summary>
        [XmlEnum("CommonVolumeUp")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Volume harder")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonVolumeUp = 102,
        /// <summary>
        /// Volume zachter
        /// </summary>
        [XmlEnum("CommonVolumeDown")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Volume zachter")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonVolumeDown = 103,
        /// <summary>
        /// Lock key operation
        /// </summary>
        [XmlEnum("CommonDeviceLock")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Spertoets bediening blokkeren")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonDeviceLock = 104,
        /// <summary>
        /// Device to standby
        /// </summary>
        [XmlEnum("CommonDeviceSuspend")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Zet de T3 in standby")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonDeviceSuspend = 105,
        /// <summary>
        /// Scan step quick
        /// </summary>
        [XmlEnum("CommonScanStepQuick")]
        [EnumDescriptionAttribute("Scan stap snel")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonScanStepQuick = 106,
        /// <summary>
        /// Scan step slow
        /// </summary>
        [XmlEnum("CommonScanStepSlow")]
        [EnumDescriptionAttribute("Scan stap langzaam")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonScanStepSlow = 107,
        /// <summary>
        /// Conjugation word
        /// </summary>
        [XmlEnum("CommonConjugation")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvervoeging")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        CommonConjugation = 110,
        /// <summary>
        /// CommonConjugationFunction
        /// </summary>
        [XmlEnum( "CommonConjugationFunction" )]
        [UserChoosable]
        [EnumDescription( "Woordvervoegingsfunctie" )]
        [EnumGroup( typeof( ActionGroup ), "Common" )]
        [MaximumAllowed(16)]
        CommonConjugationFunction = 111,
        /// <summary>
        /// Oogbediening kalibratie
        /// </summary>
        [XmlEnum("GazeCalibration")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Oogbediening Kalibratie")]
        [EnumGroup(typeof(ActionGroup), "Common")]
        [MaximumAllowed(1)]
        GazeCalibration = 112,
		/// <summary>
		/// Tekst-Add word from virtual keyboard
		/// </summary>
		[XmlEnum("TextAdd")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Plaats de tekst in het tekst display")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(16)]
        TextAdd = 200,
		/// <summary>
		/// Tekst-Delete van de invoer-regel
		/// </summary>
		[XmlEnum("TextDelete")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Wis de hele tekst regel")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextDelete = 201,
		/// <summary>
		/// Tekst-Delete van de invoer-zin
		/// </summary>
		[XmlEnum( "TextSentenceDelete" )]
        [EnumDescriptionAttribute( "Zin wissen" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextSentenceDelete = 202,
        /// <summary>
        /// Tekst-Delete van het laatste woord in de invoer-regel
        /// </summary>
        [XmlEnum("TextWordDelete")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Wis het laatste woord in de regel")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordDelete = 203,
        /// <summary>
        /// Tekst-SentencePrevious van de invoer-zin
        /// </summary>
        [XmlEnum("TextSentencePrevious")]
        [EnumDescriptionAttribute("Vorige zin")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextSentencePrevious = 204,
        /// <summary>
        /// Woordvoorspelling 1
        /// </summary>
        [XmlEnum("TextWordPredict1")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 1")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict1 = 205,
        /// <summary>
        /// Woordvoorspelling 2
        /// </summary>
        [XmlEnum("TextWordPredict2")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 2")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict2 = 206,
        /// <summary>
        /// Woordvoorspelling 3
        /// </summary>
        [XmlEnum("TextWordPredict3")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 3")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict3 = 207,
        /// <summary>
        /// Woordvoorspelling 4
        /// </summary>
        [XmlEnum("TextWordPredict4")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 4")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict4 = 208,
        /// <summary>
        /// Woordvoorspelling 5
        /// </summary>
        [XmlEnum("TextWordPredict5")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 5")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict5 = 209,
        /// <summary>
        /// Woordvoorspelling 6
        /// </summary>
        [XmlEnum("TextWordPredict6")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 6")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict6 = 210,
        /// <summary>
        /// Woordvoorspelling 7
        /// </summary>
        [XmlEnum("TextWordPredict7")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 7")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict7 = 211,
        /// <summary>
        /// Woordvoorspelling 8
        /// </summary>
        [XmlEnum("TextWordPredict8")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling 8")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredict8 = 212,
		/// <summary>
		/// Tekst-CursorEnd naar het einde van de regel
		/// </summary>
        [XmlEnum("TextCursorEnd")]
        [EnumDescriptionAttribute("Cursor naar het einde van de regel (End)")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCursorEnd = 213,
        /// <summary>
		/// Tekst-CursorBegin naar het begin van de regel
		/// </summary>
        [XmlEnum("TextCursorBegin")]
        [EnumDescriptionAttribute("Cursor naar het begin van de regel (Home)")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCursorBegin = 214,
        /// <summary>
		/// Tekst-CursorNext naar volgende tekst-regel
		/// </summary>
        [XmlEnum("TextCursorNext")]
        [EnumDescriptionAttribute("Cursor verder")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCursorNext = 215,
        /// <summary>
		/// Tekst-CursorPrevious naar vorige tekst-regel
		/// </summary>
        [XmlEnum("TextCursorPrevious")]
        [EnumDescriptionAttribute("Cursor terug")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCursorPrevious = 216,
        /// <summary>
		/// Tekst-CharDelete van 1 karakter
		/// </summary>
        [XmlEnum("TextCharDelete")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Wis een karakter naar links ")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCharDelete = 217,
        /// <summary>
        /// SentMemoryStore een tekst in het geheugen
        /// </summary>
        [XmlEnum( "TextSentMemoryStore" )]
        [UserChoosable]
        [EnumDescription( "Tekst regel opslaan onder een karakter" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextSentMemoryStore = 218,
        /// <summary>
        /// SentMemoryRecall een tekst uit het geheugen ophalen
        /// </summary>
        [XmlEnum("TextSentMemoryRecall")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Tekst regel ophalen met behulp van een karakter")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextSentMemoryRecall = 219,
        /// <summary>
        /// TextWordPredictStore van regel in het geheugen
        /// </summary>
        [XmlEnum("TextWordPredictStore")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling woord opslaan")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredictStore = 222,
        /// <summary>
        /// Woordvoorspeller: Geheugen wissen
        /// </summary>
        [XmlEnum("TextWordPredictClear")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Woordvoorspelling woord wissen")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextWordPredictClear = 223,
        /// <summary>
        /// Abridged text in het geheugen
        /// </summary>
        [XmlEnum("TextAbridgedStore")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Verkort woord opslaan")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextAbridgedStore = 224,
        /// <summary>
        /// Verkort woord uit het geheugen wissen
        /// </summary>
        [XmlEnum("TextAbridgedClear")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Verkort woord wissen")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextAbridgedClear = 225,
        /// <summary>
        /// Calculate
        /// </summary>
        [XmlEnum("TextCalculate")]
        [EnumDescriptionAttribute("Rekenmachine functie")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextCalculate = 226,
        /// <summary>
        /// SentenceNext
        /// </summary>
        [XmlEnum("TextSentenceNext")]
        [EnumDescriptionAttribute("Volgende zin")]
        [EnumGroup(typeof(ActionGroup), "Text")]
        [MaximumAllowed(1)]
        TextSentenceNext = 229,
        /// <summary>
        /// SentMemoryAdd  Geheugen Opslaan -> TextSentMemoryStore
        /// </summary>
        [XmlEnum( "TextSentMemoryAdd" )]
        [EnumDescriptionAttribute( "Opslaan in geheugen" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextSentMemoryAdd = 230,
        /// <summary>
        /// SentMemoryDelete Geheugen Wissen
        /// </summary>
        [XmlEnum( "TextSentMemoryDelete" )]
        [EnumDescriptionAttribute( "Verwijderen uit geheugen" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextSentMemoryDelete = 231,
        /// <summary>
        /// PageDelete    Pagina wissen
        /// </summary>
        [XmlEnum( "TextPageDelete" )]
        [EnumDescriptionAttribute( "Pagina verwijderen" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextPageDelete = 232,
        /// <summary>
        /// PageNext  Volgende pagina
        /// </summary>
        [XmlEnum( "TextPageNext" )]
        [EnumDescriptionAttribute( "Volgende pagina" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextPageNext = 233,
        /// <summary>
        /// PageNext
        /// </summary>
        [XmlEnum( "PageNext" )]
        [EnumDescriptionAttribute( "Volgende pagina" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        PageNext = 235,
        /// <summary>
        /// PagePrevious
        /// </summary>
        [XmlEnum( "TextPagePrevious" )]
        [EnumDescriptionAttribute( "Vorige pagina" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        TextPagePrevious = 234,
        /// <summary>
        /// PagePrevious
        /// </summary>
        [XmlEnum( "PagePrevious" )]
        [EnumDescriptionAttribute( "Vorige pagina" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed(1)]
        PagePrevious = 236,
        /// <summary>
        /// Symbolentekst uitspreken
        /// </summary>
        [XmlEnum("SymbolSpeak")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Uitspreken")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(16)]
        SymbolSpeak = 300,
		/// <summary>
		/// Symbodirect uitspreken
		/// </summary>
		[XmlEnum("SymbolDirect")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbool direct uitspreken")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolDirect = 301,
        /// <summary>
        /// Symbol 1 correction
        /// </summary>
        [XmlEnum("SymbolCorrect")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Correctie 1 symbool")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolCorrect = 302,
        /// <summary>
        /// Symbool line correction
        /// </summary>
        [XmlEnum("SymbolCorrectLine")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Correctie regel symbolen")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolCorrectLine = 303,
        /// <summary>
        /// symbol assemble form the PersonalWord memory
        /// </summary>
        [XmlEnum("SymbolAssemble")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbolen samenvoegen")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolAssemble = 304,
        /// <summary>
        /// Symbol first page from the PersonalWord memory
        /// </summary>
        [XmlEnum("SymbolNewPage")]
        [EnumDescriptionAttribute("Nieuwe symbool pagina")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolNewPage = 306,
        /// <summary>
        /// Symbold display in eerste memory plek opslaan
        /// </summary>
        [XmlEnum("TextPageStore")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbol display opslaan")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        TextPageStore = 320,
		/// <summary>
		/// Symbol display uit eerste memory plek terugzetten
		/// </summary>
		[XmlEnum("TextPageRecall")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbol display ophalen")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        TextPageRecall = 321,
		/// <summary>
		/// Symbol plek opslaan
		/// </summary>
		[XmlEnum("CommonMemory")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbool geheugen plek")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        CommonMemory = 322,
		/// <summary>
		/// Symbol plek ophalen
		/// </summary>
		[XmlEnum("SymbolMemory")]
        [EnumDescriptionAttribute("Symbool geheugen")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolMemory = 323,
		/// <summary>
		/// De geheugenplek wissen
		/// </summary>
		[XmlEnum("SymbolDelete")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Symbool geheugen plek leeg maken")]
        [EnumGroup(typeof(ActionGroup), "Symbol")]
        [MaximumAllowed(1)]
        SymbolDelete = 324,
        /// <summary>
        /// Keyboard key
        /// </summary>
        [XmlEnum("Keyboard")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Toetsenbord")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(16)]
        Keyboard = 400,
        /// <summary>
        /// Play: Spreekt tekst uit in synthesizer
        /// </summary>
        [XmlEnum("SynthesizerPlay")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Spreek tekst synthesizer")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerPlay = 401,
        /// <summary>
        /// Pause: Pauzeert uitgesproken tekst van de synthesizer
        /// </summary>
        [XmlEnum("SynthesizerPause")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Pauze")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerPause = 402,
        /// <summary>
        /// Stop: Stopt uitgesproken tekst van de synthesizer
        /// </summary>
        [XmlEnum("SynthesizerStop")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Stop")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerStop = 403,
        /// <summary>
        ///  Regelt het geluidsniveau van de tekst-naar-spraak. Het geluidsniveau harder
        /// </summary>
        [XmlEnum("SynthesizerVolumeUp")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Geluid harder synthesizer")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerVolumeUp = 404,
        /// <summary>
        /// Regelt het geluidsniveau van de tekst-naar-spraak. Het geluidsniveau zachter
        /// </summary>
        [XmlEnum("SynthesizerVolumeDown")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Geluid zachter synthesizer")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerVolumeDown = 405,
        /// <summary>
        /// Tekst uitspreken met de synthesizer
        /// </summary>
        [XmlEnum("SynthesizerSpeakText")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Tekst (synthesizer)")]
        [EnumGroup( typeof(ActionGroup), "Synthesizer" )]
        SynthesizerSpeakText = 406,
        /// <summary>
        /// Store: opslaan van de aangepaste uitspraak strings van de Text to speak
        /// </summary>
        [XmlEnum("SynthesizerCorrectStore")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Correctie opslaan")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerCorrectStore = 407,
        /// <summary>
        /// Verwijderen van de aangepaste uitspraak strings van de Text to speak
        /// </summary>
        [XmlEnum("SynthesizerCorrectClear")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Correctie wissen")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerCorrectClear = 408,
        /// <summary>
        /// This member has no summary of its own. Its description says it speaks the time. It
        /// carries UserChoosable and MaximumAllowed(1), the same pattern as SynthesizerPlay and the
        /// other single-use Synthesizer entries. Its value 409 follows SynthesizerCorrectClear at
        /// 408. The Synthesizer block uses 400 through 414 without gaps, so 415 up to 499 is unused
        /// before the Control group starts at 500.
        /// </summary>
        [XmlEnum( "SynthesizerSpeakClock" )]
        [UserChoosable]
        [EnumDescription( "Spreekt tijd uit" )]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerSpeakClock = 409,
        /// <summary>
        /// This is the date twin of SynthesizerSpeakClock, with the same attributes and the next
        /// value, 410. As with most members, the XmlEnum text matches the identifier. Where the two
        /// differ, as for Kmdg1DomoticaIr or DebugGebruiker, XML holds the attribute text and not
        /// the identifier, so a search of stored files must use the attribute string.
        /// </summary>
        [XmlEnum( "SynthesizerSpeakDate" )]
        [UserChoosable]
        [EnumDescription( "Spreek datum uit" )]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerSpeakDate = 410,
        /// <summary>
        /// Play: Spreekt tekst uit in synthesizer in 2e Taal
        /// </summary>
        [XmlEnum("SynthesizerPlaySecondVoice")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Spreek tekst synthesizer in tweede taal")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerPlaySecondVoice = 411,
        /// <summary>
        /// tekst (tweede taal synthesizer) uitspreken met de synthesizer
        /// </summary>
        [XmlEnum("SynthesizerSpeakTextSecondVoice")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Tekst (tweede taal synthesizer)")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        SynthesizerSpeakTextSecondVoice = 412,
        /// <summary>
        /// spreek het woord uit tijdens intypen (woord voor woord), aan/uitschakelen!!! 
        /// </summary>
        [XmlEnum("SynthesizerWordByWord")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Spreek woord voor woord aan/uit")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerWordByWord = 413,
        /// <summary>
        /// spell de letters uit tijdens intypen (letter voor letter), aan/uitschakelen!!! 
        /// </summary>
        [XmlEnum("SynthesizerSpelling")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Spellen aan/uit")]
        [EnumGroup(typeof(ActionGroup), "Synthesizer")]
        [MaximumAllowed(1)]
        SynthesizerSpelling = 414,
        /// <summary>
        /// This opens the 500 block. Despite its Domotica name prefix, EnumGroup places it in
        /// Control, not Domotica, so grouping members by name prefix would give a different answer
        /// than reading the attribute. Like every Control member except NoDynamicKeyboardKey, which
        /// allows 1, it carries MaximumAllowed(16).
        /// </summary>
        [XmlEnum("DomoticaKeyboardSend")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Quabezo IR-PClink toetsenbord toets")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        DomoticaKeyboardSend = 500,
        /// <summary>
        /// This is the mouse counterpart of DomoticaKeyboardSend at the next value, 501. It has the
        /// same Control group, the same limit of 16 and the same UserChoosable marker. The only
        /// difference between the two is the action kind named in the description and the XmlEnum
        /// text.
        /// </summary>
        [XmlEnum("DomoticaMouseSend")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Quabezo IR-PClink muis actie")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        DomoticaMouseSend = 501,
        /// <summary>
        /// Unlike the send entries around it, this member carries no UserChoosable attribute. Its
        /// description text is identical to the one on Keyboard (400). A lookup by description text
        /// alone would therefore match both, and only the XmlEnum text or the group (Control here,
        /// Synthesizer there) tells them apart.
        /// </summary>
        [XmlEnum("Kmdg1Keyboard")]
        [EnumDescriptionAttribute("Toetsenbord")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        Kmdg1Keyboard = 502,
        /// <summary>
        /// The XmlEnum text is the exact string read from and written to XML. Changing it in any
        /// way, including letter case or spelling, stops existing XML from mapping to this member.
        /// Renaming only the identifier leaves the XML unchanged. Its value 511 leaves 505 to 510
        /// unused between the infrared entries and the Bluetooth entries.
        /// </summary>
        [XmlEnum("BluetoohKeyboard")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Quabezo Bluetooth toetsenbord toets")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        BluetoohKeyboard = 511,
        /// <summary>
        /// This is the mouse counterpart of BluetoohKeyboard at 512. It has the same Control group,
        /// a limit of 16 and the UserChoosable marker. The identifier and the XmlEnum text share
        /// the same spelling, so both must stay as written for stored XML to keep mapping here.
        /// </summary>
        [XmlEnum("BluetoohMouse")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Quabezo Bluetooth muis actie")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        BluetoohMouse = 512,
        /// <summary>
        /// According to its description, this sends the contents of the text box to a Bluetooth
        /// device. It sits at 550, apart from the 511/512 pair, but keeps the same Control group, a
        /// MaximumAllowed of 16 and UserChoosable.
        /// </summary>
        [XmlEnum("BluetoohSendTextBox")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Inhoud tekstvak naar Bluetooth apparaat")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        BluetoohSendTextBox = 550,
        /// <summary>
        /// The three macro members (560, 504, 562) carry no UserChoosable attribute, unlike the
        /// single-key and mouse send entries above them. Declaration order here does not follow
        /// value order: KeyboardMacro (560) is declared before IrKeyboardMacro (504).
        /// </summary>
        [XmlEnum("KeyboardMacro")]
        [EnumDescriptionAttribute("Toetsenbord macro")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        KeyboardMacro = 560,

        /// <summary>
        /// This is declared after KeyboardMacro, but its value 504 places it among the 500–502
        /// entries. Enum.GetValues returns members sorted by value, so it lists this member before
        /// BluetoohKeyboard (511), whatever the declaration order. The same sort treats -1 as the
        /// largest unsigned value, so Unknown comes last in GetValues, not first.
        /// </summary>
        [XmlEnum("IrKeyboardMacro")]
        [EnumDescriptionAttribute("Quabezo IR-PClink toetsenbord macro")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        IrKeyboardMacro = 504, 
        /// <summary>
        /// This is the Bluetooth macro entry at 562, two above KeyboardMacro, leaving 561 unused.
        /// Every value in this enum is an explicit constant, so adding or moving a member never
        /// shifts the numbers of its neighbours. A new member only has to avoid reusing a taken
        /// value.
        /// </summary>
        [XmlEnum("BluetoohKeyboardMacro")]
        [EnumDescriptionAttribute("Quabezo Bluetooth toetsenbord macro")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(16)]
        BluetoohKeyboardMacro = 562,

	    /// <summary>
	    /// NoDynamicKeyboardKey
	    /// </summary>
	    [XmlEnum( "NoDynamicKeyboardKey" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Dynamische toetsenbord informatie niet tonen")]
        [EnumGroup(typeof(ActionGroup), "Control")]
        [MaximumAllowed(1)]
        NoDynamicKeyboardKey = 580,
        /// <summary>
        /// This opens the Domotica group at 600. None of the Domotica-group members (600–605 and
        /// 620) carry MaximumAllowed. Besides them, only Unknown, SynthesizerSpeakText and
        /// SynthesizerSpeakTextSecondVoice lack it. The description says the pause between commands
        /// is given as a time in milliseconds.
        /// </summary>
        [XmlEnum("DomoticaDelay")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Pauze tussen de opdrachten. Tijd in ms")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaDelay = 600,
        /// <summary>
        /// This is the user-choosable infrared send at 601. The later infrared entries,
        /// Kmdg1DomoticaIr (604) and DomoticaLib (605), carry no UserChoosable marker, so the three
        /// differ in that attribute as well as in description and XmlEnum text.
        /// </summary>
        [XmlEnum("DomoticaInfraredSend")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Infrarood versturen")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaInfraredSend = 601,
        /// <summary>
        /// This is the relay-module entry at 602 and is user choosable. DomoticaCAN at 603 has a
        /// similar relay description but no UserChoosable marker, so the two can be told apart by
        /// attributes as well as by value.
        /// </summary>
        [XmlEnum("DomoticaCanSendRelay")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Quabezo relais module")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaCanSendRelay = 602,
        /// <summary>
        /// The XmlEnum text keeps the capital letters of the identifier, DomoticaCAN. XmlSerializer
        /// compares enum text case-sensitively, so XML that holds the same word in another casing
        /// does not map to this member and fails to deserialize.
        /// </summary>
        [XmlEnum("DomoticaCAN")]
        [EnumDescriptionAttribute("Quabezo relais module KMDG1")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaCAN = 603,
        /// <summary>
        /// The identifier and the XmlEnum text differ here: XML carries DomoticaIr, while code
        /// refers to Kmdg1DomoticaIr. Searching stored XML for the identifier therefore finds
        /// nothing. Renaming the member leaves the XML text unchanged, but changing the attribute
        /// string breaks the mapping for existing files.
        /// </summary>
        [XmlEnum("DomoticaIr")]
        [EnumDescriptionAttribute("Infrarood versturen KMDG1")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        Kmdg1DomoticaIr = 604, 
        /// <summary>
        /// According to its description, this sends infrared from a database. Its value 605 ends
        /// the unbroken 600–605 run. The next Domotica member jumps to 620, leaving 606 to 619
        /// unused.
        /// </summary>
        [XmlEnum("DomoticaLib")]
        [EnumDescriptionAttribute("Infrarood versturen uit database KMDG1")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaLib = 605, 

        /// <summary>
        /// This is the last Domotica entry, at 620. Its description names sending RF through a
        /// module. Like the rest of the group, it has neither MaximumAllowed nor UserChoosable. The
        /// Menu group follows at 700, so 621 up to 699 is unused.
        /// </summary>
        [XmlEnum("DomoticaRFdata")]
        [EnumDescriptionAttribute("Rf versturen met de KAKU MDR module")]
        [EnumGroup(typeof(ActionGroup), "Domotica")]
        DomoticaRFdata = 620,

        /// <summary>
        /// GSM telefoon menu up
        /// </summary>
        [XmlEnum("GsmMenuUp")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item omhoog")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuUp = 700,
        /// <summary>
        /// GSM telefoon menu down
        /// </summary>
        [XmlEnum("GsmMenuDown")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item omlaag")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuDown = 701,
        /// <summary>
        /// GSM telefoon menu rechts
        /// </summary>
        [XmlEnum("GsmMenuRight")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item rechts")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuRight = 702,
        /// <summary>
        /// GSM telefoon menu left
        /// </summary>
        [XmlEnum("GsmMenuLeft")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item links")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuLeft = 703,
        /// <summary>
        /// GSM telefoon menu enter -> Ok
        /// </summary>
        [XmlEnum("GsmMenuEnter")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item enter (Ok)")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuEnter = 704,
        /// <summary>
        /// GSM telefoon menu delete
        /// </summary>
        [XmlEnum("GsmMenuDelete")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item verwijderen")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuDelete = 705,
        /// <summary>
        /// GSM telefoon menu add
        /// </summary>
        [XmlEnum("GsmMenuAdd")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item toevoegen ")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuAdd = 706,
        /// <summary>
        /// GSM telefoon menu reply
        /// </summary>
        [XmlEnum("GsmMenuReply")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item beantwoorden")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuReply = 707,
        /// <summary>
        /// GSM telefoon menu speak
        /// </summary>
        [XmlEnum("GsmMenuSpeak")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu item uitspreken")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuSpeak = 708,
        /// <summary>
        /// GSM telefoon menu tab
        /// </summary>
        [XmlEnum("GsmMenuTab")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu tab voor wisselen tekstinvoer velden")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuTab = 709,
        /// <summary>
        /// GSM telefoon MenuNext tab
        /// </summary>
        [XmlEnum("MenuNext")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu volgende")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        MenuNext = 710,
        /// <summary>
        /// GSM telefoon MenuPrevious tab
        /// </summary>
        [XmlEnum("MenuPrevious")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Menu vorige")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        MenuPrevious = 711,
        /// <summary>
        /// GSM telefoon GsmMenuAdresBook
        /// </summary>
        [XmlEnum("GsmMenuAdresBook")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open het adresboek")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuAdresBook = 712,
        /// <summary>
        /// GSM telefoon GsmMenuLogBook
        /// </summary>
        [XmlEnum("GsmMenuLogBook")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open het GSM logboek")]
        [EnumGroup( typeof( ActionGroup ), "Menu" )]
        [MaximumAllowed( 1 )]
        GsmMenuLogBook = 713,
        /// <summary>
        /// en SMS zenden
        /// </summary>
        [XmlEnum("GsmSendSms")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Zend SMS")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmSendSms = 800,
        /// <summary>
        /// en SMS met ingevulde nummer en tekst zenden
        /// </summary>
        [XmlEnum("GsmSmsDirect")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Stuur SMS met bijgevoegde tekst en nummer")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmSmsDirect = 801,
        /// <summary>
        /// GsmdirectNumber
        /// </summary>
        [XmlEnum("GsmdirectNumber")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Gebruik dit nummer bij een SMS (Snelkoppeling)")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmdirectNumber = 802,
        /// <summary>
        /// GSM telefoon GsmMenuSms
        /// </summary>
        [XmlEnum("GsmMenuSms")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open de ontvangen SMS berichten")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmMenuSms = 803,
        /// <summary>
        /// GSM telefoon GsmMenuSendItems
        /// </summary>
        [XmlEnum("GsmMenuSendItems")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open de verzonden SMS berichten")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmMenuSendItems = 804,
        /// <summary>
        /// GSM telefoon Menu SMS Synchroniseren
        /// </summary>
        [XmlEnum("MenuSmsSync")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("SMS synchroniseren")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        MenuSmsSync = 805,
        /// <summary>
        /// Gsm bel nummer
        /// </summary>
        [XmlEnum("GsmCalNumber")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen bel nummer")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmCalNumber = 806,
        /// <summary>
        /// GsmAta
        /// </summary>
        [XmlEnum("GsmAta")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen hoorn opnemen")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmAta = 807,
        /// <summary>
        /// Gsm Extra toets verzenden
        /// </summary>
        [XmlEnum("GsmDtmf")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen keypad toets")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 16 )]
        GsmDtmf = 808,
        /// <summary>
        /// GsmAth
        /// </summary>
        [XmlEnum("GsmAth")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen hoorn neerleggen")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmAth = 809,
        /// <summary>
        /// Gsm volume verhogen
        /// </summary>
        [XmlEnum("GsmVolumeUp")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen volume +")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmVolumeUp = 810,
        /// <summary>
        /// Gsm volume verlagen
        /// </summary>
        [XmlEnum("GsmVolumeDown")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Opwaarderen volume -")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmVolumeDown = 811,
        /// <summary>
        /// GsmTab
        /// </summary>
        [XmlEnum("GsmTab")]
        [EnumDescriptionAttribute("Menu tab")]
        [EnumGroup( typeof( ActionGroup ), "SMS" )]
        [MaximumAllowed( 1 )]
        GsmTab = 812,
        /// <summary>
        /// GsmAddressText
        /// </summary>
        [XmlEnum("GsmAddressText")]
        [EnumDescriptionAttribute("GSM/E-mail ga naar het adres invoervak")]
        [EnumGroup(typeof(ActionGroup), "SMS")]
        [MaximumAllowed(1)]
        GsmAddressText = 813,
        /// <summary>
        /// GsmText
        /// </summary>
        [XmlEnum("GsmText")]
        [EnumDescriptionAttribute("GSM/E-mail ga naar het tekst invoervak")]
        [EnumGroup(typeof(ActionGroup), "SMS")]
        [MaximumAllowed(1)]
        GsmText = 814,

        /// <summary>
        /// "Afspraak toevoegen"
        /// </summary>
        [XmlEnum( "AgendaAddAppointment" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute( "Popup afspraak toevoegen" )]
        [EnumGroup(typeof(ActionGroup), "Agenda")]
        [MaximumAllowed(1)]
        AgendaAddAppointment = 900,
        /// <summary>
        /// "Agenda synchroniseren"
        /// </summary>
        [XmlEnum( "MenuAgendaSync" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute( "Agenda synchroniseren" )]
        [EnumGroup(typeof(ActionGroup), "Agenda")]
        [MaximumAllowed(1)]
        MenuAgendaSync = 901,
        /// <summary>
        /// "GSM Telefoon menu -> Agenda dag"
        /// </summary>
        [XmlEnum( "GsmMenuAgendaDay" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute( "Open de agenda dag weergave" )]
        [EnumGroup(typeof(ActionGroup), "Agenda")]
        [MaximumAllowed(1)]
        GsmMenuAgendaDay = 902,
        /// <summary>
        /// "GSM Telefoon menu -> Agenda week"
        /// </summary>
        [XmlEnum( "GsmMenuAgendaWeek" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute( "Open de agenda week weergave" )]
        [EnumGroup(typeof(ActionGroup), "Agenda")]
        [MaximumAllowed(1)]
        GsmMenuAgendaWeek = 903,
        /// <summary>
        /// "GSM Telefoon menu -> Agenda maand"
        /// </summary>
        [XmlEnum( "GsmMenuAgendaMonth" )]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute( "Open de agenda maand weergave" )]
        [EnumGroup(typeof(ActionGroup), "Agenda")]
        [MaximumAllowed(1)]
        GsmMenuAgendaMonth = 904,
        /// <summary>
        /// SendEmail
        /// </summary>
        [XmlEnum("SendEmail")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Verstuur E-mail")]
        [EnumGroup(typeof(ActionGroup), "Email")]
        [MaximumAllowed(1)]
        SendEmail = 1000,
        /// <summary>
        /// EmailDirect
        /// </summary>
        [XmlEnum("EmailDirect")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Gebruik dit E-mail adres (Snelkoppeling)")]
        [EnumGroup(typeof(ActionGroup), "Email")]
        [MaximumAllowed(1)]
        EmailDirect = 1001,
        /// <summary>
        /// MenuEmailSync,
        /// </summary>
        [XmlEnum("MenuEmailSync")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("E-mail synchroniseren")]
        [EnumGroup(typeof(ActionGroup), "Email")]
        [MaximumAllowed(1)]
        MenuEmailSync = 1002,
        /// <summary>
        /// GsmMenuEmail,
        /// </summary>
        [XmlEnum("GsmMenuEmail")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open de ontvangen E-mail berichten")]
        [EnumGroup(typeof(ActionGroup), "Email")]
        [MaximumAllowed(1)]
        GsmMenuEmail = 1003,
        /// <summary>
        /// GsmMenuEmailSendItems
        /// </summary>
        [XmlEnum("GsmMenuEmailSendItems")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Open de verzonden E-mail berichten")]
        [EnumGroup(typeof(ActionGroup), "Email")]
        [MaximumAllowed(1)]
        GsmMenuEmailSendItems = 1004,
        /// <summary>
        /// TakePhotos
        /// </summary>
        [XmlEnum("CameraPhotoMem")]
        [UserChoosableAttribute]
        [ToGoAttribute]
        [EnumDescriptionAttribute("Maak een foto geheugenplek")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraPhotoMem = 1100,
        /// <summary>
        /// TakePhotos
        /// </summary>
        [XmlEnum("CameraPhotoMake")]
        [EnumDescriptionAttribute("Maak een foto en sla deze in 1 map op")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraPhotoMake = 1101,
        /// <summary>
        /// This is the video counterpart of CameraPhotoMem (1100). The photo entries use 1100 and
        /// 1101, and the video entries use 1110 to 1112, an offset of ten. In the Camera group,
        /// only CameraPhotoMem, CameraVideoMem, MultimediaMem and CameraInput carry UserChoosable.
        /// </summary>
        [XmlEnum("CameraVideoMem")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Maak een video geheugenplek")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraVideoMem = 1110,
        /// <summary>
        /// Like CameraPhotoMake, this entry carries no UserChoosable marker. Its description says
        /// the video is stored in one folder, which mirrors the description of the photo variant at
        /// 1101.
        /// </summary>
        [XmlEnum("CameraVideoMake")]
        [EnumDescriptionAttribute("Maak een video en sla deze in 1 map op")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraVideoMake = 1111,
        /// <summary>
        /// This is the only Camera entry without a photo counterpart. It ends the video run at
        /// 1112. It keeps MaximumAllowed(1) and, like the other Make entries, is not user
        /// choosable.
        /// </summary>
        [XmlEnum("CameraVideoStop")]
        [EnumDescriptionAttribute("Stop de video opname")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraVideoStop = 1112,
        /// <summary>
        /// Multimedia geheugen plek
        /// </summary>
        [XmlEnum("MultimediaMem")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Maak een multimedia geheugenplek")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        MultimediaMem = 1120, 
        /// <summary>
        /// Its description says it chooses the camera input. Its value 1190 sits far from the rest
        /// of the Camera group (1100–1120). The group therefore spans 1100 to 1199, although most
        /// values in that span are unused.
        /// </summary>
        [XmlEnum("CameraInput")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Kies de Camera input op de ToGo")]
        [EnumGroup(typeof(ActionGroup), "Camera")]
        [MaximumAllowed(1)]
        CameraInput = 1190,
        /// <summary>
        /// Mediaplayer: open een Media bestand
        /// </summary>
        [XmlEnum("MediaOpen")]
        [EnumDescriptionAttribute("Open een Media bestand")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaOpen = 1200,
        /// <summary>
        /// Mediaplayer: Play Media bestand
        /// </summary>
        [XmlEnum("MediaPlay")]
        [EnumDescriptionAttribute("Speel het Media bestand af")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaPlay = 1201,
        /// <summary>
        /// Media bestand pauzeren
        /// </summary>
        [XmlEnum("MediaPause")]
        [EnumDescriptionAttribute("Pauzeer het Media bestand")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaPause = 1202,
        /// <summary>
        /// Stop midspeelbaar bestand
        /// </summary>
        [XmlEnum("MediaStop")]
        [EnumDescriptionAttribute("Stop het Media bestand")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaStop = 1203,
        /// <summary>
        /// Random af ktieve bestand in map
        /// </summary>
        [XmlEnum("MediaRandom")]
        [EnumDescriptionAttribute("Toggle functie random")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaRandom = 1204,
        /// <summary>
        /// Selecteer het volgende bestand in de map
        /// </summary>
        [XmlEnum("MediaNext")]
        [EnumDescriptionAttribute("Volgende MP3 bestand")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaNext = 1205,
        /// <summary>
        /// Selecteer het vorige bestand in de map
        /// </summary>
        [XmlEnum("MediaPrevious")]
        [EnumDescriptionAttribute("Vorige MP3 bestand")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaPrevious = 1206,
        /// <summary>
        /// Speel het video bestand via de ingebouwde speler
        /// </summary>
        [XmlEnum("MediaVideoFile")]
        [EnumDescriptionAttribute("Speel videobestand af")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaVideoFile = 1210,
        /// <summary>
        /// Toon het foto bestand
        /// </summary>
        [XmlEnum("MediaPhotoFile")]
        [EnumDescriptionAttribute("Toon foto")]
        [EnumGroup(typeof(ActionGroup), "Media")]
        [MaximumAllowed(1)]
        MediaPhotoFile = 1220,
        /// <summary>
        /// CommonDrawWis
        /// </summary>
        [XmlEnum("CommonDrawWis")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken venster wissen")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawWis = 1300,
        /// <summary>
        /// CommonDrawWidth
        /// </summary>
        [XmlEnum("CommonDrawWidth")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken venster pen dikte")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawWidth = 1301,
        /// <summary>
        /// CommonDrawColor
        /// </summary>
        [XmlEnum("CommonDrawColor")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken venster Kleur")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawColor = 1302,
        /// <summary>
        /// CommonDrawEraser
        /// </summary>
        [XmlEnum("CommonDrawEraser")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken blok gum")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawEraser = 1303,
        /// <summary>
        /// CommonDrawMem
        /// </summary>
        [XmlEnum("CommonDrawMem")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken opslag Geheugen slot")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawMem = 1304,
        /// <summary>
        /// CommonDrawSave
        /// </summary>
        [XmlEnum("CommonDrawSave")]
        [UserChoosableAttribute]
        [EnumDescriptionAttribute("Teken venster opslaan")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawSave = 1305,
        /// <summary>
        /// CommonDrawLoad
        /// </summary>
        [XmlEnum("CommonDrawLoad")]
        [EnumDescriptionAttribute("Teken venster oppenen")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawLoad = 1306,
        /// <summary>
        /// CommonDrawHighlighter
        /// </summary>
        [XmlEnum("CommonDrawHighlighter")]
        [EnumDescriptionAttribute("Teken pen als stift / pen")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawHighlighter = 1307,
        /// <summary>
        /// CommonDrawAddImage
        /// </summary>
        [XmlEnum("CommonDrawAddImage")]
        [EnumDescriptionAttribute("Voeg dit vak toe als plaatje")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawAddImage = 1308,
        /// <summary>
        /// CommonDrawPickColor
        /// </summary>
        [XmlEnum("CommonDrawPickColor")]
        [EnumDescriptionAttribute("Teken venster gebruiker Kleur laten kiezen")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawPickColor = 1309,
        /// <summary>
        /// CommonDrawEraseByStroke
        /// </summary>
        [XmlEnum("CommonDrawEraseByStroke")]
        [EnumDescriptionAttribute("Teken blok gum per lijn")]
        [EnumGroup(typeof(ActionGroup), "Drawing")]
        [MaximumAllowed(1)]
        CommonDrawEraseByStroke = 1310,
        /// <summary>
        /// CommonDrawSelect
        /// </summary>
        [XmlEnum( "CommonDrawSelect" )]
        [EnumDescriptionAttribute( "Teken blok gum per lijn" )]
        [EnumGroup( typeof( ActionGroup ), "Drawing" )]
        [MaximumAllowed(1)]
        CommonDrawSelect = 1311,
        /// <summary>
        /// This starts the Special group with the five consecutive values 1400 to 1404. Each is
        /// limited to 1, and none is user choosable. Every XmlEnum text in this group starts with
        /// Special. This first member's text is exactly the group name.
        /// </summary>
        [XmlEnum( "Special" )]
        [EnumDescriptionAttribute( "Speciaal" )]
        [EnumGroup( typeof( ActionGroup ), "Special" )]
        [MaximumAllowed( 1 )]
        Special = 1400,
        /// <summary>
        /// Its description is a relay variant of the special action. It has the value 1401, and its
        /// XmlEnum text matches the identifier.
        /// </summary>
        [XmlEnum( "SpecialRelais" )]
        [EnumDescriptionAttribute( "Speciaal relais" )]
        [EnumGroup( typeof( ActionGroup ), "Special" )]
        [MaximumAllowed( 1 )]
        SpecialRelais = 1401,
        /// <summary>
        /// The extra space before 1402 has no effect; the value is 1402. Like every member here, it
        /// is an explicit constant, so inserting a member above it would not renumber it.
        /// </summary>
        [XmlEnum( "SpecialTouch" )]
        [EnumDescriptionAttribute( "Speciaal touch" )]
        [EnumGroup( typeof( ActionGroup ), "Special" )]
        [MaximumAllowed( 1 )]
        SpecialTouch =  1402,
        /// <summary>
        /// The XmlEnum text keeps the capitals of SpecialBDC exactly as written. Since XML matching
        /// is case-sensitive, stored files must carry that same casing to map to 1403.
        /// </summary>
        [XmlEnum( "SpecialBDC" )]
        [EnumDescriptionAttribute( "Speciaal BDC" )]
        [EnumGroup( typeof( ActionGroup ), "Special" )]
        [MaximumAllowed( 1 )]
        SpecialBDC = 1403,
        /// <summary>
        /// Its description calls this the auditory special action. It ends the Special run at 1404.
        /// The next block, Foto, starts at 2000, so 1405 up to 1999 is unused.
        /// </summary>
        [XmlEnum( "SpecialAud" )]
        [EnumDescriptionAttribute( "Speciaal auditief" )]
        [EnumGroup( typeof( ActionGroup ), "Special" )]
        [MaximumAllowed( 1 )]
        SpecialAud = 1404,
        /// <summary>
        /// This opens the Foto group at 2000. Its members run without gaps from 2000 to 2016, each
        /// with MaximumAllowed(1) and none user choosable. The group string Foto is separate from
        /// Media, which holds MediaPhotoFile (1220), so the two photo-related sets are grouped
        /// apart.
        /// </summary>
        [XmlEnum( "FotoOpen" )]
        [EnumDescriptionAttribute( "Open foto map" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoOpen = 2000,
        /// <summary>
        /// This moves to the next photo in the folder, at 2001. It pairs with FotoPrevious at 2002,
        /// mirroring how MediaNext and MediaPrevious pair in the Media group.
        /// </summary>
        [XmlEnum( "FotoNext" )]
        [EnumDescriptionAttribute( "Volgende foto in de map" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoNext = 2001,
        /// <summary>
        /// This moves to the previous photo in the folder, at 2002. Its value is one above
        /// FotoNext, as for the other up/down and next/previous pairs in this group.
        /// </summary>
        [XmlEnum( "FotoPrevious" )]
        [EnumDescriptionAttribute( "Vorige foto in de map" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoPrevious = 2002,
        /// <summary>
        /// This starts the slideshow and opens a run of three controls: play (2003), pause (2004)
        /// and stop (2005).
        /// </summary>
        [XmlEnum( "FotoPlay" )]
        [EnumDescriptionAttribute( "Start dia show" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoPlay = 2003,
        /// <summary>
        /// This pauses the slideshow, at 2004. The Media group has a matching pause at 1202, but
        /// that one is a separate member with its own XmlEnum text.
        /// </summary>
        [XmlEnum( "FotoPause" )]
        [EnumDescriptionAttribute( "Pauzeer dia show" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoPause = 2004,
        /// <summary>
        /// This stops the slideshow, at 2005. It closes the play/pause/stop run before the timing
        /// entries.
        /// </summary>
        [XmlEnum( "FotoStop" )]
        [EnumDescriptionAttribute( "Stop dia show" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoStop = 2005,
        /// <summary>
        /// According to its description, "Up" here makes the slideshow faster. Its value is 2006,
        /// and the slower entry follows at 2007.
        /// </summary>
        [XmlEnum( "FotoDiaTimeUp" )]
        [EnumDescriptionAttribute( "Dia voorstelling sneller" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoDiaTimeUp = 2006,
        /// <summary>
        /// According to its description, "Down" makes the slideshow slower. Its value is 2007, one
        /// above FotoDiaTimeUp.
        /// </summary>
        [XmlEnum( "FotoDiaTimeDown" )]
        [EnumDescriptionAttribute( "Dia voorstelling langzamer" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoDiaTimeDown = 2007,
        /// <summary>
        /// This zooms in on the photo, at 2008. It is the first of the view adjustments that follow
        /// the slideshow timing.
        /// </summary>
        [XmlEnum( "FotoZoomUp" )]
        [EnumDescriptionAttribute( "Zoom in op foto" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoZoomUp = 2008,
        /// <summary>
        /// This zooms out on the photo, at 2009, one above FotoZoomUp.
        /// </summary>
        [XmlEnum( "FotoZoomDown" )]
        [EnumDescriptionAttribute( "Zoom uit op foto" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoZoomDown = 2009,
        /// <summary>
        /// This raises photo brightness, at 2010. The lowering entry follows at 2011.
        /// </summary>
        [XmlEnum( "FotoBrightnessUp" )]
        [EnumDescriptionAttribute( "Foto helderheid hoger" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoBrightnessUp = 2010,
        /// <summary>
        /// This lowers photo brightness, at 2011, one above FotoBrightnessUp.
        /// </summary>
        [XmlEnum( "FotoBrightnessDown" )]
        [EnumDescriptionAttribute( "Foto helderheid lager" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoBrightnessDown = 2011,
        /// <summary>
        /// This raises photo contrast, at 2012. The next value, 2013, starts the four move entries.
        /// </summary>
        [XmlEnum( "FotoContrastUp" )]
        [EnumDescriptionAttribute( "Foto contrast hoger" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoContrastUp = 2012,
        /// <summary>
        /// This moves the photo up, at 2013. The four move entries take 2013 to 2016 in the order
        /// up, down, left, right.
        /// </summary>
        [XmlEnum( "FotoMoveUp" )]
        [EnumDescriptionAttribute( "Foto naar boven" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoMoveUp = 2013,
        /// <summary>
        /// This moves the photo down, at 2014, one above FotoMoveUp.
        /// </summary>
        [XmlEnum( "FotoMoveDown" )]
        [EnumDescriptionAttribute( "Foto naar beneden" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoMoveDown = 2014,
        /// <summary>
        /// This moves the photo left, at 2015.
        /// </summary>
        [XmlEnum( "FotoMoveLeft" )]
        [EnumDescriptionAttribute( "Foto naar links" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoMoveLeft = 2015,
        /// <summary>
        /// This moves the photo right, at 2016, the highest Foto value. After it, the print entries
        /// at 2100 to 2102 follow, which belong to the Text and Symbol groups rather than Foto.
        /// </summary>
        [XmlEnum( "FotoMoveRight" )]
        [EnumDescriptionAttribute( "Foto naar rechts" )]
        [EnumGroup( typeof( ActionGroup ), "Foto" )]
        [MaximumAllowed( 1 )]
        FotoMoveRight = 2016,
        /// <summary>
        /// TextPagePrinter
        /// </summary>
        [XmlEnum( "TextPagePrinter" )]
        [EnumDescriptionAttribute( "Print de tekst" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed( 1 )]
        TextPagePrinter = 2100,
        /// <summary>
        /// TextPageNew
        /// </summary>
        [XmlEnum( "TextPageNew" )]
        [EnumDescriptionAttribute( "Printer nieuwe pagina" )]
        [EnumGroup( typeof( ActionGroup ), "Text" )]
        [MaximumAllowed( 1 )]
        TextPageNew = 2101,
        /// <summary>
        /// SymbolPrint
        /// </summary>
        [XmlEnum( "SymbolPrint" )]
        [EnumDescriptionAttribute( "Afdrukken" )]
        [EnumGroup( typeof( ActionGroup ), "Symbol" )]
        [MaximumAllowed( 1 )]
        SymbolPrint = 2102,
        /// <summary>
        /// This opens the Applicatie group at 2200. Its fourteen members run without gaps from 2200
        /// to 2213, each with MaximumAllowed(16) and none user choosable.
        /// </summary>
        [XmlEnum( "JumpOnKey" )]
        [EnumDescriptionAttribute( "Spring bij toets" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        JumpOnKey = 2200,
        /// <summary>
        /// Its description says jump when true. It has the value 2201 and the same limit of 16 as
        /// the rest of the group.
        /// </summary>
        [XmlEnum( "JumpIfTrue" )]
        [EnumDescriptionAttribute( "Spring als waar" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        JumpIfTrue = 2201,
        /// <summary>
        /// Its description is jump location. It has the value 2202 and sits between the two
        /// conditional jump entries and StopExecution.
        /// </summary>
        [XmlEnum( "JumpLocation" )]
        [EnumDescriptionAttribute( "Spring lokatie" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        JumpLocation = 2202,
		/// <summary>
		/// This stops execution, at 2203. The leading tab in its indentation has no effect on the
		/// member.
		/// </summary>
		[XmlEnum("StopExecution")]
        [EnumDescriptionAttribute("Stop uitvoering")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        StopExecution = 2203,

		/// <summary>
		/// This goes to a cell, at 2204. The next member, MoveToPage, differs by going to a cell on
		/// another page, according to its description.
		/// </summary>
		[XmlEnum("MoveToCell")]
        [EnumDescriptionAttribute("Ga naar vakje")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        MoveToCell = 2204,

		/// <summary>
		/// Its description says it goes to a cell on another page. It has the value 2205, one above
		/// MoveToCell.
		/// </summary>
		[XmlEnum( "MoveToPage" )]
        [EnumDescriptionAttribute("Ga naar vakje op andere pagina")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        MoveToPage = 2205,
		/// <summary>
		/// This selects a row, at 2206. The cell variant follows at 2207.
		/// </summary>
		[XmlEnum("SelectRow")]
        [EnumDescriptionAttribute("Selecteer rij")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        SelectRow = 2206,
		/// <summary>
		/// This selects a cell, at 2207, one above SelectRow.
		/// </summary>
		[XmlEnum("SelectCell")]
        [EnumDescriptionAttribute("Selecteer vakje")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        SelectCell = 2207,
		/// <summary>
		/// This executes a key, at 2208. The loop entries follow right after it.
		/// </summary>
		[XmlEnum("ExecuteKey")]
        [EnumDescriptionAttribute("Toets uitvoeren")]
        [EnumGroup(typeof(ActionGroup), "Applicatie")]
        [MaximumAllowed(16)]
        ExecuteKey = 2208,
        /// <summary>
        /// This starts a repeat, at 2209. It is declared directly before RepeatEnd at 2210. Their
        /// descriptions, "repeat" and "end repeat", name them as a pair.
        /// </summary>
        [XmlEnum( "Repeat" )]
        [EnumDescriptionAttribute( "Herhaal" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        Repeat = 2209,
        /// <summary>
        /// This ends a repeat, at 2210, one above Repeat.
        /// </summary>
        [XmlEnum( "RepeatEnd" )]
        [EnumDescriptionAttribute( "Einde herhaal" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        RepeatEnd = 2210,
        /// <summary>
        /// This is the wait entry, at 2211. Its limit of 16 matches the rest of the group.
        /// </summary>
        [XmlEnum( "Wait" )]
        [EnumDescriptionAttribute( "Wacht" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        Wait = 2211,
        /// <summary>
        /// This evaluates an expression, at 2212. It is followed only by PlayAudioExpression in
        /// this group.
        /// </summary>
        [XmlEnum( "EvalExpression" )]
        [EnumDescriptionAttribute( "Evalueer uitdrukking" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        EvalExpression = 2212,
        /// <summary>
        /// This plays an audio expression and ends the Applicatie run at 2213. The next value in
        /// the enum jumps to 9901.
        /// </summary>
        [XmlEnum( "PlayAudioExpression" )]
        [EnumDescriptionAttribute( "Speel audio uitdrukking" )]
        [EnumGroup( typeof( ActionGroup ), "Applicatie" )]
        [MaximumAllowed( 16 )]
        PlayAudioExpression = 2213,
        /// <summary>
        /// This opens the Debug group at 9901, far above the regular blocks. Its six members run
        /// from 9901 to 9906, each with MaximumAllowed(16) and none user choosable.
        /// </summary>
        [XmlEnum("DebugAccuInfo")]
        [EnumDescriptionAttribute("Accu pack info debug blad")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        DebugAccuInfo = 9901,
        /// <summary>
        /// Its description says hardware test. It has the value 9902 in the Debug group.
        /// </summary>
        [XmlEnum("DebugTestT3")]
        [EnumDescriptionAttribute("Hardware testen T3")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        DebugTestT3 = 9902,
        /// <summary>
        /// Its description says it starts TTS. It has the value 9903. The trailing space inside the
        /// description string is part of the displayed text.
        /// </summary>
        [XmlEnum("DebugStartTTS")]
        [EnumDescriptionAttribute("Start TTS ")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        DebugStartTTS = 9903,
        /// <summary>
        /// Although the name starts with Common, this member belongs to the Debug group at 9904,
        /// not to the Common entries at 100–112. Grouping by name prefix would misplace it.
        /// </summary>
        [XmlEnum("CommonDeviceShutdown")]
        [EnumDescriptionAttribute("Apparaat afsluiten")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        CommonDeviceShutdown = 9904,
        /// <summary>
        /// As with CommonDeviceShutdown, the Common prefix does not decide the group. EnumGroup
        /// puts this device reset at 9905 in Debug.
        /// </summary>
        [XmlEnum("CommonDeviceReset")]
        [EnumDescriptionAttribute("Apparaat resetten")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        CommonDeviceReset = 9905,
        /// <summary>
        /// The XmlEnum text, Gebruiker, drops the Debug prefix of the identifier, so stored XML
        /// carries only Gebruiker for value 9906. The description labels it as a user cell.
        /// </summary>
        [XmlEnum("Gebruiker")]
        [EnumDescriptionAttribute("Gebruiker vak")]
        [EnumGroup(typeof(ActionGroup), "Debug")]
        [MaximumAllowed(16)]
        DebugGebruiker = 9906,
        /// <summary>
        /// This opens the Settings group at 10001, the highest block in the enum. Its seven members
        /// run from 10001 to 10007, each limited to 1. Other members named Menu belong elsewhere:
        /// MenuNext and MenuPrevious are in Menu, MenuSmsSync in SMS, MenuAgendaSync in Agenda and
        /// MenuEmailSync in Email.
        /// </summary>
        [XmlEnum( "MenuHelp " )]
        [EnumDescriptionAttribute( "Menu Help" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuHelp = 10001,
        /// <summary>
        /// This is the numeric up/down settings entry, at 10002. The extra space before the equals
        /// sign has no effect on the value.
        /// </summary>
        [XmlEnum( "MenuNumericUpDown" )]
        [EnumDescriptionAttribute( "Menu Numeric Up Down" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuNumericUpDown  = 10002,
        /// <summary>
        /// This is the combo box settings entry, at 10003.
        /// </summary>
        [XmlEnum( "MenuComboBox" )]
        [EnumDescriptionAttribute( "Menu Combo Box" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuComboBox = 10003,
        /// <summary>
        /// This is the check box settings entry, at 10004.
        /// </summary>
        [XmlEnum( "MenuCheckBox" )]
        [EnumDescriptionAttribute( "Menu Check Box" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuCheckBox = 10004,
        /// <summary>
        /// This is the button settings entry, at 10005.
        /// </summary>
        [XmlEnum( "MenuButton" )]
        [EnumDescriptionAttribute( "Menu Button" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuButton = 10005,
        /// <summary>
        /// This is the info settings entry, at 10006.
        /// </summary>
        [XmlEnum( "MenuInfo" )]
        [EnumDescriptionAttribute( "Menu Info" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuInfo = 10006,
        /// <summary>
        /// This is the last member, at 10007, the highest value in the enum. The trailing comma
        /// after it is legal C# and has no effect.
        /// </summary>
        [XmlEnum( "MenuText" )]
        [EnumDescriptionAttribute( "Menu Text" )]
        [EnumGroup( typeof( ActionGroup ), "Settings" )]
        [MaximumAllowed( 1 )]
        MenuText = 10007,
    }
}
