-- Stand-in for the SAP Business One DI API (SAPbobsCOM): the company database of a new SQLite file.
-- Only the SAP system tables and columns that the add-on and the DI stand-in read, with one small
-- Slovak company (local and system currency EUR). Dates are stored as yyyyMMdd.

-- Company details (AdminInfo) and folders (PathAdmin)
CREATE TABLE OADM (
    CompnyName NVARCHAR(100), CompnyAddr NVARCHAR(254), PrintHeadr NVARCHAR(100), Country NVARCHAR(3),
    MainCurncy NVARCHAR(3), SysCurrncy NVARCHAR(3), DirectRate NVARCHAR(1),
    QtyDec INTEGER, MeasureDec INTEGER, PercentDec INTEGER, PriceDec INTEGER, RateDec INTEGER, SumDec INTEGER,
    TaxIdNum NVARCHAR(32), TaxIdNum2 NVARCHAR(32), AddIdNum NVARCHAR(32), TaxOffice NVARCHAR(50), DfltVatItm NVARCHAR(8),
    Phone1 NVARCHAR(20), Fax NVARCHAR(20), Manager NVARCHAR(100),
    GLMethod NVARCHAR(1), SegSep NVARCHAR(1), BlkSysCur NVARCHAR(1), CurOnRight NVARCHAR(1),
    DecSep NVARCHAR(1), ThousSep NVARCHAR(1), EnbSgmnAct NVARCHAR(1), UseMltDims NVARCHAR(1), MltpBrnchs NVARCHAR(1));
INSERT INTO OADM VALUES (
    'Vzorová firma s.r.o.', 'Hlavná 1, 811 01 Bratislava', 'Vzorová firma s.r.o.', 'SK',
    'EUR', 'EUR', 'Y',
    2, 2, 2, 2, 6, 2,
    '2020123456', 'SK2020123456', '12345678', 'Daňový úrad Bratislava', '',
    '+421 2 1234 5678', '', 'Ján Vzorový',
    'W', '-', 'N', 'Y',
    '.', ',', 'N', 'N', 'N');

CREATE TABLE OADP (AttachPath NVARCHAR(254));
INSERT INTO OADP VALUES ('');

-- Users and their permissions (USR3.PermId = object type, Permission F = full)
CREATE TABLE OUSR (USERID INTEGER PRIMARY KEY, USER_CODE NVARCHAR(25) UNIQUE, U_NAME NVARCHAR(155), SUPERUSER NVARCHAR(1));
INSERT INTO OUSR VALUES (1, 'manager', 'Manager', 'Y');
CREATE TABLE USR3 (UserLink INTEGER, PermId NVARCHAR(20), Permission NVARCHAR(1));

-- Chart of accounts
CREATE TABLE OACT (AcctCode NVARCHAR(15) PRIMARY KEY, AcctName NVARCHAR(100), FormatCode NVARCHAR(210), Postable NVARCHAR(1), ActCurr NVARCHAR(3));
INSERT INTO OACT VALUES ('013000', 'Softvér', '013000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('021000', 'Stavby', '021000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('022000', 'Samostatné hnuteľné veci a súbory hnuteľných vecí', '022000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('031000', 'Pozemky', '031000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('042000', 'Obstaranie dlhodobého hmotného majetku', '042000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('073000', 'Oprávky k softvéru', '073000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('081000', 'Oprávky k stavbám', '081000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('082000', 'Oprávky k samostatným hnuteľným veciam', '082000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('321000', 'Dodávatelia', '321000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('411000', 'Základné imanie', '411000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('541000', 'Zostatková cena predaného DNM a DHM', '541000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('551000', 'Odpisy DNM a DHM', '551000', 'Y', 'EUR');
INSERT INTO OACT VALUES ('641000', 'Tržby z predaja DNM a DHM', '641000', 'Y', 'EUR');

-- Exchange rates (none: local and system currency are EUR), document series, posting periods
CREATE TABLE ORTT (RateDate DATETIME, Currency NVARCHAR(3), Rate NUMERIC(19,6), PRIMARY KEY (RateDate, Currency));
CREATE TABLE NNM1 (ObjectCode NVARCHAR(20), Series INTEGER PRIMARY KEY, SeriesName NVARCHAR(8), Indicator NVARCHAR(10), Locked NVARCHAR(1));
INSERT INTO NNM1 VALUES ('30', 1, 'Primary', 'Default', 'N');
INSERT INTO NNM1 VALUES ('18', 2, 'Primary', 'Default', 'N');
INSERT INTO NNM1 VALUES ('13', 3, 'Primary', 'Default', 'N');
CREATE TABLE OFPR (Code NVARCHAR(20) PRIMARY KEY, Indicator NVARCHAR(10), F_RefDate DATETIME, T_RefDate DATETIME);
WITH RECURSIVE y(i) AS (SELECT 2020 UNION ALL SELECT i + 1 FROM y WHERE i < 2030)
INSERT INTO OFPR SELECT i, 'Default', i * 10000 + 101, i * 10000 + 1231 FROM y;

-- Projects, dimensions, cost centres and their distribution rules, branches
CREATE TABLE OPRJ (PrjCode NVARCHAR(20) PRIMARY KEY, PrjName NVARCHAR(100), Active NVARCHAR(1));
INSERT INTO OPRJ VALUES ('P01', 'Prevádzka', 'Y');
INSERT INTO OPRJ VALUES ('P02', 'Investície', 'Y');
CREATE TABLE ODIM (DimCode INTEGER PRIMARY KEY, DimName NVARCHAR(15), DimDesc NVARCHAR(30), DimActive NVARCHAR(1));
INSERT INTO ODIM VALUES (1, 'Dimension 1', 'Stredisko', 'Y');
INSERT INTO ODIM VALUES (2, 'Dimension 2', 'Dimenzia 2', 'N');
INSERT INTO ODIM VALUES (3, 'Dimension 3', 'Dimenzia 3', 'N');
INSERT INTO ODIM VALUES (4, 'Dimension 4', 'Dimenzia 4', 'N');
INSERT INTO ODIM VALUES (5, 'Dimension 5', 'Dimenzia 5', 'N');
CREATE TABLE OPRC (PrcCode NVARCHAR(8) PRIMARY KEY, PrcName NVARCHAR(30), DimCode INTEGER, Active NVARCHAR(1));
INSERT INTO OPRC VALUES ('S100', 'Výroba', 1, 'Y');
INSERT INTO OPRC VALUES ('S200', 'Správa', 1, 'Y');
CREATE TABLE OOCR (OcrCode NVARCHAR(8) PRIMARY KEY, OcrName NVARCHAR(30), DimCode INTEGER, Active NVARCHAR(1));
INSERT INTO OOCR VALUES ('S100', 'Výroba', 1, 'Y');
INSERT INTO OOCR VALUES ('S200', 'Správa', 1, 'Y');
INSERT INTO OOCR VALUES ('S12', 'Výroba 60 / správa 40', 1, 'Y');
CREATE TABLE OCR1 (OcrCode NVARCHAR(8), PrcCode NVARCHAR(8), PrcAmount NUMERIC(19,6), ValidFrom DATETIME, ValidTo DATETIME);
INSERT INTO OCR1 VALUES ('S100', 'S100', 100, NULL, NULL);
INSERT INTO OCR1 VALUES ('S200', 'S200', 100, NULL, NULL);
INSERT INTO OCR1 VALUES ('S12', 'S100', 60, NULL, NULL);
INSERT INTO OCR1 VALUES ('S12', 'S200', 40, NULL, NULL);
CREATE TABLE OBPL (BPLId INTEGER PRIMARY KEY, BPLName NVARCHAR(100), Disabled NVARCHAR(1), MainBPL NVARCHAR(1));
INSERT INTO OBPL VALUES (1, 'Centrála', 'N', 'Y');
INSERT INTO OBPL VALUES (2, 'Pobočka Košice', 'N', 'N');

-- Item properties (64, as SAP creates them), items with their properties, warehouses and goods issues
CREATE TABLE OITG (ItmsTypCod INTEGER PRIMARY KEY, ItmsGrpNam NVARCHAR(20));
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 64)
INSERT INTO OITG SELECT i, 'Vlastnosť ' || i FROM n;
CREATE TABLE OIGE (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, ObjType NVARCHAR(20), DocDate DATETIME, Comments NVARCHAR(254), CANCELED NVARCHAR(1));
CREATE TABLE IGE1 (DocEntry INTEGER, LineNum INTEGER, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6), Price NUMERIC(19,6),
    LineTotal NUMERIC(19,6), StockPrice NUMERIC(19,6), WhsCode NVARCHAR(8), unitMsr NVARCHAR(100), AcctCode NVARCHAR(15), OcrCode NVARCHAR(8), Project NVARCHAR(20),
    PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OITM (ItemCode NVARCHAR(50) PRIMARY KEY, ItemName NVARCHAR(100), InvntryUom NVARCHAR(100), QryGroup1 NVARCHAR(1) DEFAULT 'N', QryGroup2 NVARCHAR(1) DEFAULT 'N', QryGroup3 NVARCHAR(1) DEFAULT 'N', QryGroup4 NVARCHAR(1) DEFAULT 'N', QryGroup5 NVARCHAR(1) DEFAULT 'N', QryGroup6 NVARCHAR(1) DEFAULT 'N', QryGroup7 NVARCHAR(1) DEFAULT 'N', QryGroup8 NVARCHAR(1) DEFAULT 'N', QryGroup9 NVARCHAR(1) DEFAULT 'N', QryGroup10 NVARCHAR(1) DEFAULT 'N', QryGroup11 NVARCHAR(1) DEFAULT 'N', QryGroup12 NVARCHAR(1) DEFAULT 'N', QryGroup13 NVARCHAR(1) DEFAULT 'N', QryGroup14 NVARCHAR(1) DEFAULT 'N', QryGroup15 NVARCHAR(1) DEFAULT 'N', QryGroup16 NVARCHAR(1) DEFAULT 'N', QryGroup17 NVARCHAR(1) DEFAULT 'N', QryGroup18 NVARCHAR(1) DEFAULT 'N', QryGroup19 NVARCHAR(1) DEFAULT 'N', QryGroup20 NVARCHAR(1) DEFAULT 'N', QryGroup21 NVARCHAR(1) DEFAULT 'N', QryGroup22 NVARCHAR(1) DEFAULT 'N', QryGroup23 NVARCHAR(1) DEFAULT 'N', QryGroup24 NVARCHAR(1) DEFAULT 'N', QryGroup25 NVARCHAR(1) DEFAULT 'N', QryGroup26 NVARCHAR(1) DEFAULT 'N', QryGroup27 NVARCHAR(1) DEFAULT 'N', QryGroup28 NVARCHAR(1) DEFAULT 'N', QryGroup29 NVARCHAR(1) DEFAULT 'N', QryGroup30 NVARCHAR(1) DEFAULT 'N', QryGroup31 NVARCHAR(1) DEFAULT 'N', QryGroup32 NVARCHAR(1) DEFAULT 'N', QryGroup33 NVARCHAR(1) DEFAULT 'N', QryGroup34 NVARCHAR(1) DEFAULT 'N', QryGroup35 NVARCHAR(1) DEFAULT 'N', QryGroup36 NVARCHAR(1) DEFAULT 'N', QryGroup37 NVARCHAR(1) DEFAULT 'N', QryGroup38 NVARCHAR(1) DEFAULT 'N', QryGroup39 NVARCHAR(1) DEFAULT 'N', QryGroup40 NVARCHAR(1) DEFAULT 'N', QryGroup41 NVARCHAR(1) DEFAULT 'N', QryGroup42 NVARCHAR(1) DEFAULT 'N', QryGroup43 NVARCHAR(1) DEFAULT 'N', QryGroup44 NVARCHAR(1) DEFAULT 'N', QryGroup45 NVARCHAR(1) DEFAULT 'N', QryGroup46 NVARCHAR(1) DEFAULT 'N', QryGroup47 NVARCHAR(1) DEFAULT 'N', QryGroup48 NVARCHAR(1) DEFAULT 'N', QryGroup49 NVARCHAR(1) DEFAULT 'N', QryGroup50 NVARCHAR(1) DEFAULT 'N', QryGroup51 NVARCHAR(1) DEFAULT 'N', QryGroup52 NVARCHAR(1) DEFAULT 'N', QryGroup53 NVARCHAR(1) DEFAULT 'N', QryGroup54 NVARCHAR(1) DEFAULT 'N', QryGroup55 NVARCHAR(1) DEFAULT 'N', QryGroup56 NVARCHAR(1) DEFAULT 'N', QryGroup57 NVARCHAR(1) DEFAULT 'N', QryGroup58 NVARCHAR(1) DEFAULT 'N', QryGroup59 NVARCHAR(1) DEFAULT 'N', QryGroup60 NVARCHAR(1) DEFAULT 'N', QryGroup61 NVARCHAR(1) DEFAULT 'N', QryGroup62 NVARCHAR(1) DEFAULT 'N', QryGroup63 NVARCHAR(1) DEFAULT 'N', QryGroup64 NVARCHAR(1) DEFAULT 'N');
CREATE TABLE OWHS (WhsCode NVARCHAR(8) PRIMARY KEY, WhsName NVARCHAR(100));
INSERT INTO OWHS VALUES ('01', 'Hlavný sklad');
INSERT INTO OWHS VALUES ('02', 'Sklad Košice');
INSERT INTO OITM (ItemCode, ItemName, InvntryUom, QryGroup1) VALUES ('M001', 'Lešenie - rám', 'ks', 'Y');
INSERT INTO OITM (ItemCode, ItemName, InvntryUom, QryGroup1) VALUES ('M002', 'Lešenie - podlaha', 'ks', 'Y');
INSERT INTO OITM (ItemCode, ItemName, InvntryUom) VALUES ('M003', 'Kancelársky papier', 'bal');
INSERT INTO OIGE VALUES (1, 1, '60', 20260210, 'Výdaj lešenia na stavbu', 'N');
INSERT INTO IGE1 VALUES (1, 0, 'M001', 'Lešenie - rám', 10, 50, 500, 50, '01', 'ks', '022000', 'S100', '');
INSERT INTO IGE1 VALUES (1, 1, 'M002', 'Lešenie - podlaha', 5, 40, 200, 40, '01', 'ks', '022000', 'S100', '');
INSERT INTO IGE1 VALUES (1, 2, 'M003', 'Kancelársky papier', 2, 3, 6, 3, '01', 'bal', '501000', 'S200', '');
INSERT INTO OIGE VALUES (2, 2, '60', 20260215, 'Výdaj lešenia - doplnenie', 'N');
INSERT INTO IGE1 VALUES (2, 0, 'M001', 'Lešenie - rám', 4, 50, 200, 50, '02', 'ks', '022000', 'S100', '');

-- Business partners (CardType S = supplier, C = customer): the asset cards' suppliers and manufacturers, the invoices' partners
CREATE TABLE OCRD (CardCode NVARCHAR(15) PRIMARY KEY, CardName NVARCHAR(100), CardType NVARCHAR(1));
INSERT INTO OCRD VALUES ('D001', 'Dodávateľ s.r.o.', 'S');
INSERT INTO OCRD VALUES ('D002', 'Stroje Slovakia a.s.', 'S');
INSERT INTO OCRD VALUES ('O001', 'Odberateľ a.s.', 'C');
INSERT INTO OCRD VALUES ('O002', 'Mesto Trnava', 'C');

-- A/P invoices (OPCH, PCH1) and A/R invoices (OINV, INV1): two purchases of assets, one sale
CREATE TABLE OPCH (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, ObjType NVARCHAR(20), DocDate DATETIME, CardCode NVARCHAR(15), CardName NVARCHAR(100),
    DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), DocTotalSy NUMERIC(19,6), VatSum NUMERIC(19,6), VatSumSy NUMERIC(19,6), CANCELED NVARCHAR(1));
CREATE TABLE PCH1 (DocEntry INTEGER, LineNum INTEGER, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6), Price NUMERIC(19,6),
    LineTotal NUMERIC(19,6), TotalSumSy NUMERIC(19,6), VatSum NUMERIC(19,6), AcctCode NVARCHAR(15), PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OINV (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, ObjType NVARCHAR(20), DocDate DATETIME, CardCode NVARCHAR(15), CardName NVARCHAR(100),
    DocCur NVARCHAR(3), DocTotal NUMERIC(19,6), DocTotalSy NUMERIC(19,6), VatSum NUMERIC(19,6), VatSumSy NUMERIC(19,6), CANCELED NVARCHAR(1));
CREATE TABLE INV1 (DocEntry INTEGER, LineNum INTEGER, ItemCode NVARCHAR(50), Dscription NVARCHAR(100), Quantity NUMERIC(19,6), Price NUMERIC(19,6),
    LineTotal NUMERIC(19,6), TotalSumSy NUMERIC(19,6), VatSum NUMERIC(19,6), AcctCode NVARCHAR(15), PRIMARY KEY (DocEntry, LineNum));
INSERT INTO OPCH VALUES (1, 1, '18', 20240115, 'D001', 'Dodávateľ s.r.o.', 'EUR', 1200, 1200, 200, 200, 'N');
INSERT INTO PCH1 VALUES (1, 0, '', 'Notebook', 1, 1000, 1000, 1000, 200, '042000');
INSERT INTO OPCH VALUES (2, 2, '18', 20240320, 'D001', 'Dodávateľ s.r.o.', 'EUR', 3600, 3600, 600, 600, 'N');
INSERT INTO PCH1 VALUES (2, 0, '', 'Kancelársky nábytok', 2, 1500, 3000, 3000, 600, '042000');
INSERT INTO OINV VALUES (1, 1, '13', 20240610, 'O001', 'Odberateľ a.s.', 'EUR', 6000, 6000, 1000, 1000, 'N');
INSERT INTO INV1 VALUES (1, 0, '', 'Predaj osobného automobilu', 1, 5000, 5000, 5000, 1000, '641000');

-- Journal entries
CREATE TABLE OJDT (
    TransId INTEGER PRIMARY KEY, Number INTEGER, TransType NVARCHAR(20), RefDate DATETIME, DueDate DATETIME, TaxDate DATETIME,
    Memo NVARCHAR(50), Ref1 NVARCHAR(100), Ref2 NVARCHAR(100), Ref3 NVARCHAR(27), Project NVARCHAR(20), Series INTEGER, TransCode NVARCHAR(4),
    LocTotal NUMERIC(19,6), SysTotal NUMERIC(19,6), StornoToTr INTEGER, UserSign INTEGER, CreateDate DATETIME);
CREATE TABLE JDT1 (
    TransId INTEGER, Line_ID INTEGER, TransType NVARCHAR(20), Account NVARCHAR(15), ShortName NVARCHAR(15), ContraAct NVARCHAR(15),
    Debit NUMERIC(19,6), Credit NUMERIC(19,6), SYSDeb NUMERIC(19,6), SYSCred NUMERIC(19,6), FCDebit NUMERIC(19,6), FCCredit NUMERIC(19,6), FCCurrency NVARCHAR(3),
    LineMemo NVARCHAR(50), Ref1 NVARCHAR(100), Ref2 NVARCHAR(100), Ref3Line NVARCHAR(27), Project NVARCHAR(20),
    ProfitCode NVARCHAR(8), OcrCode2 NVARCHAR(8), OcrCode3 NVARCHAR(8), OcrCode4 NVARCHAR(8), OcrCode5 NVARCHAR(8), BPLId INTEGER,
    RefDate DATETIME, DueDate DATETIME, TaxDate DATETIME, PRIMARY KEY (TransId, Line_ID));

-- User tables, fields, valid values and objects (UserTablesMD, UserFieldsMD, UserObjectsMD)
CREATE TABLE OUTB (TableName NVARCHAR(20) PRIMARY KEY, Descr NVARCHAR(30), ObjectType INTEGER);
CREATE TABLE CUFD (TableID NVARCHAR(20), FieldID INTEGER, AliasID NVARCHAR(18), Descr NVARCHAR(80), TypeID NVARCHAR(1), EditType NVARCHAR(1),
    EditSize INTEGER, Dflt NVARCHAR(254), "NotNull" NVARCHAR(1), RTable NVARCHAR(20), PRIMARY KEY (TableID, FieldID));
CREATE TABLE UFD1 (TableID NVARCHAR(20), FieldID INTEGER, IndexID INTEGER, FldValue NVARCHAR(254), Descr NVARCHAR(254), PRIMARY KEY (TableID, FieldID, IndexID));
CREATE TABLE OUDO (Code NVARCHAR(20) PRIMARY KEY, Name NVARCHAR(100), TableName NVARCHAR(20), TYPE INTEGER, CanDelete NVARCHAR(1), CanCancel NVARCHAR(1),
    CanClose NVARCHAR(1), CanFind NVARCHAR(1), CanLog NVARCHAR(1), CanYrTrnsf NVARCHAR(1), MngSeries NVARCHAR(1))
