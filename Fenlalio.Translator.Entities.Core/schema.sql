-- Translator database (SQLite): the languages and the extracted sentences of every screen.
CREATE TABLE Language (
    Code TEXT NOT NULL PRIMARY KEY,
    IsActive INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE SentenceExtraction (
    ScreenCode TEXT NOT NULL,
    SentenceCode TEXT NOT NULL,
    LanguageCode TEXT NOT NULL,
    LovLabel TEXT,
    LovHelpText TEXT,
    LovItemLabel TEXT,
    LovItemHelpText TEXT,
    ElementLabel TEXT,
    HelpText TEXT,
    PerspectivePlaceholderLabel TEXT,
    PerspectivePlaceholderHelpText TEXT,
    Tooltip TEXT,
    ValidationMessages TEXT,
    ProcedureProfileElement TEXT,
    PRIMARY KEY (ScreenCode, SentenceCode, LanguageCode)
);
