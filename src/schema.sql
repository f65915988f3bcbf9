CREATE TABLE SdlSequence (SequenceName TEXT PRIMARY KEY, CurrentValue INTEGER);
CREATE TABLE SdlDisplaySequenceCategory (DisplaySequenceCategoryID INTEGER PRIMARY KEY, TerminalID INTEGER, CategoryID INTEGER, DisplayIndex INTEGER);
CREATE TABLE SdlDisplaySequenceSubCategory (DisplaySequenceSubCategoryID INTEGER PRIMARY KEY, TerminalID INTEGER, CategoryID INTEGER, SubCategoryID INTEGER, DisplayIndex INTEGER);
CREATE TABLE SdlDisplaySequenceProduct (DisplaySequenceProductID INTEGER PRIMARY KEY, TerminalID INTEGER, CategoryID INTEGER, SubCategoryID INTEGER, ProductID INTEGER, DisplayIndex INTEGER);
