-- Tables of the lab client's database. Run when the database file is created.

CREATE TABLE IF NOT EXISTS Frameworks (
    FrameworkId                 TEXT PRIMARY KEY,
    OrderId                     TEXT,
    FrameworkReference          TEXT,
    FrameworkType               INTEGER,
    FrameworkStage              INTEGER,
    Material                    INTEGER,
    Thickness                   INTEGER,
    CementSpace                 INTEGER,
    IsOfRecommendedStrength     INTEGER,
    ScannerSerial               TEXT,
    ControllerSoftwareVersion   TEXT,
    DesignedByIncise            INTEGER
);

CREATE TABLE IF NOT EXISTS FrameworkUnits (
    FrameworkUnitId             TEXT PRIMARY KEY,
    FrameworkId                 TEXT,
    ToothId                     INTEGER,
    UnitType                    INTEGER
);

-- FrameworkId is taken from the owning unit's row when the scan unit is stored, so the scan units
-- of a framework can be deleted after its unit rows are gone.
CREATE TABLE IF NOT EXISTS ScanUnits (
    ScanUnitId                  TEXT PRIMARY KEY,
    FrameworkUnitId             TEXT,
    FrameworkId                 TEXT,
    ToothIndex                  INTEGER,
    ScanUnitType                INTEGER,
    ScanStage                   INTEGER,
    AxisI                       REAL,
    AxisJ                       REAL,
    AxisK                       REAL,
    CentreX                     REAL,
    CentreY                     REAL,
    CentreZ                     REAL,
    Radius                      REAL
);

CREATE TABLE IF NOT EXISTS Errors (
    ErrorId                     TEXT PRIMARY KEY,
    ModuleName                  TEXT,
    ModuleVersion               TEXT,
    Description                 TEXT,
    DateRaised                  TEXT
);
