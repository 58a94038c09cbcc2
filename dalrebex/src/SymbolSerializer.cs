/*
 * Reads a symbol catalogue from an XML file into an object tree using XmlSerializer. Deserialize
 * opens the file and maps the root element onto symbols, whose symbol array holds one
 * symbolsSymbol per entry. Each entry keeps its localized data in four per-language holders: one
 * string per language for names, and string arrays for synonyms, developer tags and categories.
 * The attributes on the properties fix the element and attribute names that the file must use, so
 * renaming a property or an attribute changes the expected file format. No state is shared between
 * calls, and each call builds a new tree.
 */
using MahApps.Metro.Controls;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

public class SymbolSerializer
{
    /// <summary>
    /// Opens the file at path, reads the whole document in one pass and returns the populated tree.
    /// A missing file surfaces as the exception from the StreamReader constructor. XML that doesn't
    /// fit the mapped shape surfaces as InvalidOperationException from Deserialize, so callers must
    /// be ready for both.
    /// </summary>
    public symbols Deserialize(string path)
    {
        symbols symbolsArray = null;
        // The serializer is built for the symbols type on each call, and the attributes on that
        // type and its members, not a schema file, define what the reader accepts.
        XmlSerializer serializer = new XmlSerializer(typeof(symbols));

        // StreamReader detects the encoding from a byte order mark and otherwise reads the file as
        // UTF-8.
        StreamReader reader = new StreamReader(path);
        // The cast cannot fail because the serializer was built for typeof(symbols). The root
        // element must be named symbols and have no namespace, or Deserialize throws before
        // returning.
        symbolsArray = (symbols)serializer.Deserialize(reader);
        // Closing here releases the file handle before returning, since the finished tree holds no
        // reference to the stream.
        reader.Close();
        return symbolsArray;
    }
}
/// <summary>
/// Root of the catalogue. XmlRoot binds it to a symbols element in the empty namespace, and
/// AnonymousType keeps the class from being treated as a named XML type.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class symbols
{
    /// <summary>
    /// Backing store for symbol, with no default array, so it holds only what the serializer
    /// assigns.
    /// </summary>
    private symbolsSymbol[] symbolField;
    /// <summary>
    /// XmlElement without a wrapper means each symbol element sits directly under the root, and
    /// they are collected into this array in document order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("symbol")]
    public symbolsSymbol[] symbol
    {
        get
        {
            return this.symbolField;
        }
        set
        {
            this.symbolField = value;
        }
    }
}
/// <summary>
/// One symbol element: id, file name and folder (backslash-separated, its first part the US parent
/// category) as attributes, then the per-language names, synonyms, developer tags and categories and
/// the word types. Absent wrappers read as empty, so every symbol can be walked the same way.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class symbolsSymbol
{
    /// <summary>
    /// Read from the id attribute. A value that isn't a whole number within uint range, including a
    /// negative one, fails the whole read, and an absent attribute leaves 0.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint id { get; set; }

    /// <summary>
    /// An absent fileName attribute leaves null, unlike filePath below, which has a default.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string fileName { get; set; }

    /// <summary>
    /// Defaults to an empty string so an entry without a filePath attribute still yields a string
    /// that can be concatenated into a path.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string filePath { get; set; } = "";

    /// <summary>
    /// These four holders carry no attribute, so their element names come from the property names:
    /// names, synonyms, developerTags and categories.
    /// </summary>
    public symbolsSymbolNames names { get; set; } = new symbolsSymbolNames();

    public symbolsSymbolSynonyms synonyms { get; set; } = new symbolsSymbolSynonyms();

    public symbolsSymbolDeveloperTags developerTags { get; set; } = new symbolsSymbolDeveloperTags();

    public symbolsSymbolCategories categories { get; set; } = new symbolsSymbolCategories();

    /// <summary>
    /// Read from a wordTypes wrapper that holds repeated wordType elements. With no initializer, an
    /// entry without the wrapper leaves this null, so callers must check before iterating.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("wordType", IsNullable = false)]
    public string[] wordTypes { get; set; }
}
/// <summary>
/// Holds one display name per language, each read from its own child element of names. It covers
/// sixteen languages, three more (JA, FI, ZH) than the synonym, developer-tag and category holders
/// carry.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class symbolsSymbolNames
{

    /// <summary>
    /// Each backing field stays null when its language element is absent, so looking up a language
    /// the entry lacks yields null rather than an empty string.
    /// </summary>
    private string enUSField;

    private string deField;

    private string nlField;

    private string noField;

    private string svField;

    private string daField;

    private string eSMXField;

    private string itField;

    private string frField;

    private string enGBField;

    private string fRCAField;

    private string esField;

    private string pTBRField;

    private string jaField;

    private string fiField;

    private string zhField;

    /// <summary>
    /// Hyphens can't appear in C# identifiers, so the attribute supplies the exact element name.
    /// Its language part is lowercase here, unlike ES-MX, FR-CA and PT-BR.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("en-US")]
    public string enUS
    {
        get
        {
            return this.enUSField;
        }
        set
        {
            this.enUSField = value;
        }
    }

    /// <summary>
    /// A property without an attribute uses its own name as the element name, so this reads a DE
    /// element. XML names are case-sensitive, so a de element would not match.
    /// </summary>
    public string DE
    {
        get
        {
            return this.deField;
        }
        set
        {
            this.deField = value;
        }
    }

    public string NL
    {
        get
        {
            return this.nlField;
        }
        set
        {
            this.nlField = value;
        }
    }

    public string NO
    {
        get
        {
            return this.noField;
        }
        set
        {
            this.noField = value;
        }
    }

    public string SV
    {
        get
        {
            return this.svField;
        }
        set
        {
            this.svField = value;
        }
    }

    public string DA
    {
        get
        {
            return this.daField;
        }
        set
        {
            this.daField = value;
        }
    }

    /// <summary>
    /// ES-MX is spelled with an uppercase language part, and element names in the file must match
    /// this spelling exactly.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("ES-MX")]
    public string ESMX
    {
        get
        {
            return this.eSMXField;
        }
        set
        {
            this.eSMXField = value;
        }
    }

    public string IT
    {
        get
        {
            return this.itField;
        }
        set
        {
            this.itField = value;
        }
    }

    public string FR
    {
        get
        {
            return this.frField;
        }
        set
        {
            this.frField = value;
        }
    }

    /// <summary>
    /// en-GB keeps the lowercase language part, like en-US.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("en-GB")]
    public string enGB
    {
        get
        {
            return this.enGBField;
        }
        set
        {
            this.enGBField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("FR-CA")]
    public string FRCA
    {
        get
        {
            return this.fRCAField;
        }
        set
        {
            this.fRCAField = value;
        }
    }

    public string ES
    {
        get
        {
            return this.esField;
        }
        set
        {
            this.esField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PT-BR")]
    public string PTBR
    {
        get
        {
            return this.pTBRField;
        }
        set
        {
            this.pTBRField = value;
        }
    }

    /// <summary>
    /// JA, FI and ZH exist only in this holder. The same elements under synonyms, developerTags or
    /// categories have no property to land in, so the serializer skips them.
    /// </summary>
    public string JA
    {
        get
        {
            return this.jaField;
        }
        set
        {
            this.jaField = value;
        }
    }

    public string FI
    {
        get
        {
            return this.fiField;
        }
        set
        {
            this.fiField = value;
        }
    }

    public string ZH
    {
        get
        {
            return this.zhField;
        }
        set
        {
            this.zhField = value;
        }
    }
}

/// <summary>
/// Holds a list of synonyms for each of thirteen languages. Each list is read from a language
/// wrapper element that contains repeated synonym elements.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class symbolsSymbolSynonyms
{
    /// <summary>
    /// A language wrapper missing from the entry leaves its field null, so callers must check
    /// before iterating.
    /// </summary>
    private string[] enUSField;

    private string[] deField;

    private string[] nlField;

    private string[] noField;

    private string[] svField;

    private string[] daField;

    private string[] eSMXField;

    private string[] itField;

    private string[] frField;

    private string[] enGBField;

    private string[] fRCAField;

    private string[] esField;

    private string[] pTBRField;

    /// <summary>
    /// XmlArray names the wrapper element and XmlArrayItem names each entry inside it. Child
    /// elements with any other name inside the wrapper are not collected.
    /// </summary>
    [System.Xml.Serialization.XmlArrayAttribute("en-US")]
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] enUS
    {
        get
        {
            return this.enUSField;
        }
        set
        {
            this.enUSField = value;
        }
    }

    /// <summary>
    /// Without XmlArray, the wrapper takes the property name (here DE), while each item inside must
    /// still be a synonym element.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] DE
    {
        get
        {
            return this.deField;
        }
        set
        {
            this.deField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] NL
    {
        get
        {
            return this.nlField;
        }
        set
        {
            this.nlField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] NO
    {
        get
        {
            return this.noField;
        }
        set
        {
            this.noField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] SV
    {
        get
        {
            return this.svField;
        }
        set
        {
            this.svField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] DA
    {
        get
        {
            return this.daField;
        }
        set
        {
            this.daField = value;
        }
    }

    /// <summary>
    /// Hyphenated wrappers need XmlArray to set their exact spelling, just as the names holder uses
    /// XmlElement.
    /// </summary>
    [System.Xml.Serialization.XmlArrayAttribute("ES-MX")]
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] ESMX
    {
        get
        {
            return this.eSMXField;
        }
        set
        {
            this.eSMXField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] IT
    {
        get
        {
            return this.itField;
        }
        set
        {
            this.itField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] FR
    {
        get
        {
            return this.frField;
        }
        set
        {
            this.frField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("en-GB")]
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] enGB
    {
        get
        {
            return this.enGBField;
        }
        set
        {
            this.enGBField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("FR-CA")]
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] FRCA
    {
        get
        {
            return this.fRCAField;
        }
        set
        {
            this.fRCAField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] ES
    {
        get
        {
            return this.esField;
        }
        set
        {
            this.esField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("PT-BR")]
    [System.Xml.Serialization.XmlArrayItemAttribute("synonym", IsNullable = false)]
    public string[] PTBR
    {
        get
        {
            return this.pTBRField;
        }
        set
        {
            this.pTBRField = value;
        }
    }
}

/// <summary>
/// Uses the same per-language layout as the synonyms holder, but each wrapper's items are named
/// developerTag instead of synonym. A property copied between these holders must have its item name
/// changed too.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class symbolsSymbolDeveloperTags
{
    /// <summary>
    /// Fields stay null for any language wrapper missing from the entry.
    /// </summary>
    private string[] enUSField;

    private string[] deField;

    private string[] nlField;

    private string[] noField;

    private string[] svField;

    private string[] daField;

    private string[] eSMXField;

    private string[] itField;

    private string[] frField;

    private string[] enGBField;

    private string[] fRCAField;

    private string[] esField;

    private string[] pTBRField;

    [System.Xml.Serialization.XmlArrayAttribute("en-US")]
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] enUS
    {
        get
        {
            return this.enUSField;
        }
        set
        {
            this.enUSField = value;
        }
    }

    /// <summary>
    /// A synonym element placed inside this wrapper is not read, because only developerTag items
    /// are collected.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] DE
    {
        get
        {
            return this.deField;
        }
        set
        {
            this.deField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] NL
    {
        get
        {
            return this.nlField;
        }
        set
        {
            this.nlField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] NO
    {
        get
        {
            return this.noField;
        }
        set
        {
            this.noField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] SV
    {
        get
        {
            return this.svField;
        }
        set
        {
            this.svField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] DA
    {
        get
        {
            return this.daField;
        }
        set
        {
            this.daField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("ES-MX")]
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] ESMX
    {
        get
        {
            return this.eSMXField;
        }
        set
        {
            this.eSMXField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] IT
    {
        get
        {
            return this.itField;
        }
        set
        {
            this.itField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] FR
    {
        get
        {
            return this.frField;
        }
        set
        {
            this.frField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("en-GB")]
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] enGB
    {
        get
        {
            return this.enGBField;
        }
        set
        {
            this.enGBField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("FR-CA")]
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] FRCA
    {
        get
        {
            return this.fRCAField;
        }
        set
        {
            this.fRCAField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] ES
    {
        get
        {
            return this.esField;
        }
        set
        {
            this.esField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("PT-BR")]
    [System.Xml.Serialization.XmlArrayItemAttribute("developerTag", IsNullable = false)]
    public string[] PTBR
    {
        get
        {
            return this.pTBRField;
        }
        set
        {
            this.pTBRField = value;
        }
    }
}

/// <summary>
/// Holds localized category names for an entry, one array per language with items named category.
/// It covers the same thirteen languages as the synonym and developer-tag holders.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class symbolsSymbolCategories
{

    /// <summary>
    /// Null when the entry's categories element has no wrapper for that language.
    /// </summary>
    private string[] enUSField;

    private string[] deField;

    private string[] nlField;

    private string[] noField;

    private string[] svField;

    private string[] daField;

    private string[] eSMXField;

    private string[] itField;

    private string[] frField;

    private string[] enGBField;

    private string[] fRCAField;

    private string[] esField;

    private string[] pTBRField;

    /// <summary>
    /// Each wrapper maps to an array rather than a single string, so one entry can list several
    /// categories in the same language.
    /// </summary>
    [System.Xml.Serialization.XmlArrayAttribute("en-US")]
    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] enUS
    {
        get
        {
            return this.enUSField;
        }
        set
        {
            this.enUSField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] DE
    {
        get
        {
            return this.deField;
        }
        set
        {
            this.deField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] NL
    {
        get
        {
            return this.nlField;
        }
        set
        {
            this.nlField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] NO
    {
        get
        {
            return this.noField;
        }
        set
        {
            this.noField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] SV
    {
        get
        {
            return this.svField;
        }
        set
        {
            this.svField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] DA
    {
        get
        {
            return this.daField;
        }
        set
        {
            this.daField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("ES-MX")]
    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] ESMX
    {
        get
        {
            return this.eSMXField;
        }
        set
        {
            this.eSMXField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] IT
    {
        get
        {
            return this.itField;
        }
        set
        {
            this.itField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] FR
    {
        get
        {
            return this.frField;
        }
        set
        {
            this.frField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("en-GB")]
    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] enGB
    {
        get
        {
            return this.enGBField;
        }
        set
        {
            this.enGBField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("FR-CA")]
    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] FRCA
    {
        get
        {
            return this.fRCAField;
        }
        set
        {
            this.fRCAField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] ES
    {
        get
        {
            return this.esField;
        }
        set
        {
            this.esField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("PT-BR")]
    [System.Xml.Serialization.XmlArrayItemAttribute("category", IsNullable = false)]
    public string[] PTBR
    {
        get
        {
            return this.pTBRField;
        }
        set
        {
            this.pTBRField = value;
        }
    }
}
