-- TekstDb: the word database for the conjugation action (template DB\TekstDb.sdf).
-- Type: W werkwoord, Z zelfstandig naamwoord, B bijvoeglijk naamwoord, O onbekend.
-- Werkwoord: OTT1 ik, OTT2 jij/hij, OTT3 wij, OVT verleden tijd, OTTT 3e persoon, VTT voltooid deelwoord, HELP H(ebben)/Z(ijn).
-- Zelfstandig naamwoord: OTT1 meervoud, OTT2 verkleinwoord, OTT3 verkleinwoord meervoud.
-- Bijvoeglijk naamwoord: OTT1 verbogen, OTT2 onverbogen, OTT3 vergrotend, OVT overtreffend, OTTT overtreffend verbogen.
CREATE TABLE Woorden (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Woord NVARCHAR(100) NOT NULL UNIQUE,
    Type NCHAR(1) NOT NULL DEFAULT 'O',
    OTT1 NVARCHAR(100) DEFAULT '',
    OTT2 NVARCHAR(100) DEFAULT '',
    OTT3 NVARCHAR(100) DEFAULT '',
    OVT NVARCHAR(100) DEFAULT '',
    OTTT NVARCHAR(100) DEFAULT '',
    VTT NVARCHAR(100) DEFAULT '',
    HELP NCHAR(1) DEFAULT '',
    IPA1 NVARCHAR(100) DEFAULT '',
    IPA2 NVARCHAR(100) DEFAULT '',
    IPA3 NVARCHAR(100) DEFAULT '',
    Scheid NCHAR(1) DEFAULT ''
);

INSERT INTO Woorden (Woord, Type, OTT1, OTT2, OTT3, OVT, OTTT, VTT, HELP) VALUES
    ('lopen',   'W', 'loop',   'loopt',   'lopen',   'liep',    'loopt',   'gelopen',   'H'),
    ('eten',    'W', 'eet',    'eet',     'eten',    'at',      'eet',     'gegeten',   'H'),
    ('drinken', 'W', 'drink',  'drinkt',  'drinken', 'dronk',   'drinkt',  'gedronken', 'H'),
    ('spelen',  'W', 'speel',  'speelt',  'spelen',  'speelde', 'speelt',  'gespeeld',  'H'),
    ('slapen',  'W', 'slaap',  'slaapt',  'slapen',  'sliep',   'slaapt',  'geslapen',  'H'),
    ('gaan',    'W', 'ga',     'gaat',    'gaan',    'ging',    'gaat',    'gegaan',    'Z'),
    ('komen',   'W', 'kom',    'komt',    'komen',   'kwam',    'komt',    'gekomen',   'Z'),
    ('willen',  'W', 'wil',    'wilt',    'willen',  'wilde',   'wil',     'gewild',    'H'),
    ('hebben',  'W', 'heb',    'hebt',    'hebben',  'had',     'heeft',   'gehad',     'H'),
    ('zijn',    'W', 'ben',    'bent',    'zijn',    'was',     'is',      'geweest',   'Z');

INSERT INTO Woorden (Woord, Type, OTT1, OTT2, OTT3) VALUES
    ('huis',  'Z', 'huizen', 'huisje',   'huisjes'),
    ('boek',  'Z', 'boeken', 'boekje',   'boekjes'),
    ('hond',  'Z', 'honden', 'hondje',   'hondjes'),
    ('kat',   'Z', 'katten', 'katje',    'katjes'),
    ('appel', 'Z', 'appels', 'appeltje', 'appeltjes');

INSERT INTO Woorden (Woord, Type, OTT1, OTT2, OTT3, OVT, OTTT) VALUES
    ('groot', 'B', 'grote',  'groot', 'groter',  'grootst', 'grootste'),
    ('klein', 'B', 'kleine', 'klein', 'kleiner', 'kleinst', 'kleinste'),
    ('mooi',  'B', 'mooie',  'mooi',  'mooier',  'mooist',  'mooiste');
