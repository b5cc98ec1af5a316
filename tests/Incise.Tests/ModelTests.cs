/*
 * Exercises DordeVio.Model's FileReaderWriter and InciseFile on files written into a fresh temp
 * folder for each test. WriteOutputFile builds an InciseFrameworkOutput.xml from the caller's
 * surface, unit and extra elements, wrapped around a fixed reference, neighbours and manufacturing
 * parameters. ReadFile parses it into an InciseFile whose type, units and statuses the tests
 * check, and WriteInciseInputFile turns it into the return file. The meta and options files are
 * round-tripped through their write and read methods, and the options test also covers renaming an
 * unreadable options file to "-Corrupt". The options file lives beside the test binaries, so that
 * test removes it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DordeVio.Model;
using Xunit;

namespace Incise.Tests
{
    // DordeVioModel: InciseFrameworkOutput.xml in, return file, meta file and options file out and back.
    public class ModelTests : IDisposable
    {
        // The code joins paths with "\\"; on Linux those land beside the job folder, so all of
        // it lives under one parent that is removed afterwards.
        private readonly string m_parent = Path.Combine(Path.GetTempPath(), "incise-model-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The job folder, a child of m_parent; it is written into each output file as the
        /// DataDirectory.
        /// </summary>
        private readonly string m_dir;

        public ModelTests()
        {
            // The folder exists before any file names it, so the DataDirectory in the output file
            // is a real one.
            m_dir = Path.Combine(m_parent, "job");
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // The recursive delete of the parent also removes the files that landed beside the job
            // folder.
            Directory.Delete(m_parent, true);
        }

        private string WriteOutputFile(string surfaces, string units, string extra = "")
        {
            // The file name is fixed, because ReadFile refuses the same content under another
            // name, as IllDefinedFileIsRefused shows.
            string path = Path.Combine(m_dir, "InciseFrameworkOutput.xml");
            // The extra text goes first inside the root element. The neighbour with tooth number 0
            // is read as the bite index rather than as a neighbour, and ShrinkageFactor sits under
            // Billet.
            File.WriteAllText(path,
                "<Framework FileTemplateVersion=\"1\">" + extra +
                "<DataDirectory>" + m_dir + "</DataDirectory><ReturnFile>InciseFrameworkInput.xml</ReturnFile>" +
                "<FrameworkReference>(3, 4, 5)</FrameworkReference>" +
                "<Surfaces>" + surfaces + "</Surfaces><Units>" + units + "</Units>" +
                "<Neighbours><Neighbour><ToothNumber>2</ToothNumber><SurfaceFile>N_2.stl</SurfaceFile></Neighbour>" +
                "<Neighbour><ToothNumber>0</ToothNumber><SurfaceFile>Bite.stl</SurfaceFile></Neighbour></Neighbours>" +
                "<ManufacturingParameters><ToolDiameter>1.5</ToolDiameter><Billet><ShrinkageFactor>1.25</ShrinkageFactor></Billet></ManufacturingParameters>" +
                "</Framework>");
            return path;
        }

        private static string Unit(int tooth, string type, string more = "")
        {
            // The optional text is appended after the Type element, inside the unit.
            return "<Unit><ToothNumber>" + tooth + "</ToothNumber><Type>" + type + "</Type>" + more + "</Unit>";
        }

        private InciseFile ReadDentalFile()
        {
            // Four units: a coping on tooth 3 with cement spacing and its own preparation surface,
            // a pontic, a waxup coping, and a type name the reader does not know.
            return FileReaderWriter.ReadFile(WriteOutputFile(
                "<Surface><Type>Preparation</Type><SurfaceFile>Prep_3.stl</SurfaceFile></Surface>",
                Unit(3, "Coping", "<CementSpacing>0.05</CementSpacing><Surfaces><Surface><Type>Preparation</Type><SurfaceFile>Prep_3.stl</SurfaceFile></Surface></Surfaces>") +
                Unit(4, "Pontic") + Unit(5, "WaxupCoping") + Unit(6, "NoSuchUnit")));
        }

        [Fact]
        public void DentalFileIsReadWithUnitsStatusesAndNeighbours()
        {
            InciseFile file = ReadDentalFile();

            Assert.Equal(eInciseFileType.DentalFrameworkFile, file.FileType);
            Assert.Equal(eDataDirectoryStatus.Valid, file.DataDirectoryStatus);
            // The unknown type name is read as Invalid instead of failing the read.
            Assert.Equal(new[] { eUnitType.Coping, eUnitType.Pontic, eUnitType.WaxupCoping, eUnitType.Invalid }, file.Units.Select(u => u.Type).ToArray());
            // Only the first three units are checked for status; the enum names are used as they
            // stand.
            Assert.Equal(new[] { eUnitStatus.SinglePrep, eUnitStatus.Rigde, eUnitStatus.DualPrep }, file.Units.Take(3).Select(u => u.Details.Status).ToArray());
            Assert.Equal(0.05f, file.Units[0].CementSpacing);
            Assert.Equal(eSurfaceType.Preparation, file.Units[0].Surfaces.Single().SurfaceType);
            Assert.Equal(2, file.Neighbours.Single().ToothNumber);
            // The tooth 0 neighbour became the BiteIndex, and Single on Neighbours shows it is not
            // also listed as a neighbour.
            Assert.Equal(0, file.BiteIndex.ToothNumber);
            Assert.Equal(1.25f, file.ShrinkageFactor);
        }

        [Fact]
        public void ImplantBridgeFileIsReadAsRibWithAbutmentFiles()
        {
            // The extra Type element and the WaxImplantBridge surface make this a RIB file.
            InciseFile file = FileReaderWriter.ReadFile(WriteOutputFile(
                "<Surface><Type>WaxImplantBridge</Type><SurfaceFile>Rib.stl</SurfaceFile></Surface>",
                Unit(3, "ImplantBridgeAbutment", "<PinLocationX>1.5</PinLocationX><VerticalOffset>0.25</VerticalOffset><File>Abut_3</File>") +
                Unit(4, "ImplantBridgePontic"), "<Type>ImplantBridge</Type>"));

            Assert.Equal(eInciseFileType.RIBFrameworkFile, file.FileType);
            Assert.Equal(new[] { eUnitType.ImplantBridgeAbutment, eUnitType.ImplantBridgePontic }, file.Units.Select(u => u.Type).ToArray());
            // The File element's value gets ".rbf" appended to form FilePath.
            Assert.Equal("Abut_3.rbf", file.Units[0].FilePath);
            Assert.Equal(1.5f, file.Units[0].PinLocationX);
            Assert.Equal(0.25f, file.Units[0].VerticalOffset);
        }

        // The Type element, read from template version 1 on, and a wax bridge surface decide the
        // file type; a plain surface leaves it.
        [Fact]
        public void FileTypeComesFromTheTypeElementAndWaxBridgeSurfaces()
        {
            string prep = "<Surface><Type>Preparation</Type><SurfaceFile>Prep_3.stl</SurfaceFile></Surface>";
            // The CustomAbutment Type element, read under template version 1, gives the custom wax
            // abutment type.
            string path = WriteOutputFile(prep, Unit(3, "WaxupAbutment"), "<Type>CustomAbutment</Type>");
            Assert.Equal(eInciseFileType.CustomWaxAbutmentFile, FileReaderWriter.ReadFile(path).FileType);
            // With the version attribute removed, the Type element is not read, and the same file
            // falls back to the dental framework type.
            File.WriteAllText(path, File.ReadAllText(path).Replace(" FileTemplateVersion=\"1\"", ""));
            Assert.Equal(eInciseFileType.DentalFrameworkFile, FileReaderWriter.ReadFile(path).FileType);

            // There is no Type element here; a WaxBridge surface next to a preparation surface
            // makes the file a full wax framework.
            InciseFile file = FileReaderWriter.ReadFile(WriteOutputFile(
                "<Surface><Type>WaxBridge</Type><SurfaceFile>Wax.stl</SurfaceFile></Surface>" + prep, Unit(3, "WaxupCoping")));
            Assert.Equal(eInciseFileType.FullWaxFrameworkFile, file.FileType);
            // A full wax-up of one unit is valid.
            Assert.True(file.IsFileValid());
        }

        [Fact]
        public void IllDefinedFileIsRefused()
        {
            // An unknown surface type name is refused as ill-defined instead of being read as
            // invalid.
            string path = WriteOutputFile("<Surface><Type>Marble</Type><SurfaceFile>x.stl</SurfaceFile></Surface>", Unit(3, "Coping"));
            GeneralException e = Assert.Throws<GeneralException>(() => FileReaderWriter.ReadFile(path));
            Assert.Equal(eExceptionType.inciseFileIllDefined, e.Type);

            string renamed = Path.Combine(m_dir, "Other.xml");
            File.Move(path, renamed);
            // The same content under another file name fails with FileLoadException, so the reader
            // checks the name.
            Assert.Throws<FileLoadException>(() => FileReaderWriter.ReadFile(renamed));
        }

        [Fact]
        public void ReturnFileListsCopingsWithMarginsAndPonticsOnly()
        {
            InciseFile file = ReadDentalFile();
            // A name with an ampersand checks that the written XML escapes it and reads it back
            // unchanged.
            file.OutputDataDirectory = "Smith & Sons";
            // The argument is written as the OfRecommendedStrength element, "True" here.
            file.WriteInciseInputFile(true);

            XElement written = XElement.Load(file.SaveFilePath);
            Assert.Equal("Smith & Sons", written.Element("DataDirectory").Value);
            Assert.Equal("True", written.Element("OfRecommendedStrength").Value);
            // The invalid unit on tooth 6 is left out, while coping 3, pontic 4 and waxup coping 5
            // are written.
            Assert.Equal(new[] { "3", "4", "5" }, written.Element("Units").Elements("Unit").Select(u => u.Element("ToothNumber").Value).ToArray());
            // The coping's curve file name is "MarginLine_" plus its tooth number plus ".asd"; for
            // tooth 3 that gives MarginLine_3.asd.
            Assert.Equal("MarginLine_3.asd", written.Element("Units").Elements("Unit").First().Element("CurveFile").Value);
            // The pontic on tooth 4 is written without a CurveFile element.
            Assert.Null(written.Element("Units").Elements("Unit").ElementAt(1).Element("CurveFile"));
        }

        [Fact]
        public void MetaFileIsWrittenAndReadBackAndNewerVersionRefused()
        {
            MetaFile meta = new MetaFile();
            // The backslash and ampersand in the path must survive the write and read.
            meta.Copings.Add(new MetaCoping("Smith & Sons\\Coping_3", 3));
            meta.Pontics.Add(new MetaPontic("Pontic_4", 4));
            meta.Connectors.Add(new MetaConnector("Connector_3_4", 3, 4));
            MetaMarginLine margin = new MetaMarginLine("MarginLine_3.asd", 3);
            // The first two arguments come back through the indexer as [0] and [1], and the third
            // as Height.
            margin.CollarInfo = new CollarMetaData(2, 7, 0.75f, 0.5f);
            meta.MarginLines.Add(margin);
            string path = Path.Combine(m_dir, "Meta.xml");

            FileReaderWriter.WriteMetaFile(path, meta);
            MetaFile read = FileReaderWriter.ReadMetaFile(path);

            Assert.Equal("Smith & Sons\\Coping_3", read.Copings.Single().FilePath);
            Assert.Equal(4, read.Pontics.Single().ToothNumber);
            Assert.Equal(4, read.Connectors.Single().ToothNumberB);
            CollarMetaData collar = read.MarginLines.Single().CollarInfo;
            Assert.Equal(new[] { 2, 7 }, new[] { collar[0], collar[1] });
            Assert.Equal(0.75f, collar.Height);

            // A file that claims FileVersion 2 is refused as newer than the reader accepts.
            File.WriteAllText(path, "<MetaData><FileVersion>2</FileVersion></MetaData>");
            Assert.Equal(eExceptionType.invalidMetaFileVersion, Assert.Throws<GeneralException>(() => FileReaderWriter.ReadMetaFile(path)).Type);
        }

        [Fact]
        public void OptionsFileIsWrittenAndReadBackAndCorruptOneSetAside()
        {
            // The options file is read from and written to the application base directory, which
            // this path names.
            string path = AppDomain.CurrentDomain.BaseDirectory + "InciseOptions.xml";
            try
            {
                File.WriteAllText(path,
                    "<InciseOptions><FullwaxupHighlightcolour><Red>255</Red><Green>128</Green><Blue>0</Blue></FullwaxupHighlightcolour>" +
                    "<AutoLocalThickening><Value>true</Value><extra_thickness>0.2</extra_thickness><margin_include_dist>1</margin_include_dist>" +
                    "<smooth_dist>2</smooth_dist><balloon_include_dist>3</balloon_include_dist></AutoLocalThickening>" +
                    "<DialView><Visible>false</Visible></DialView><CutomWaxAbutmentOptions><VerticalOffset>0.5</VerticalOffset></CutomWaxAbutmentOptions>" +
                    "<MarginThickness><Value>0.3</Value></MarginThickness><NumOfSubDivisionsForCollar><Value>12</Value></NumOfSubDivisionsForCollar>" +
                    "<MarginToolCompensation><Value>false</Value><ExclusionDist>0.4</ExclusionDist></MarginToolCompensation>" +
                    "<EmergenceProfile><Value>false</Value><NoOfIters>3</NoOfIters><NoOfExp>2</NoOfExp><ExpDepth>1</ExpDepth></EmergenceProfile></InciseOptions>");

                InciseOptionsFile options = FileReaderWriter.ReadInciseOptionsFile();
                Assert.Equal(128, options.GreenColor);
                Assert.Equal(12, options.NumOfSubDivisionsForCollar);
                // NoOfIters in the file maps to CollarSmoothingParameters.Iterations.
                Assert.Equal(3, options.CollarSmoothingParameters.Iterations);

                options.ToolCompensationPreference = true;
                options.AutoLocalThickeningValue = false;
                // A new parameters object with only IsActive set replaces the one read; after the
                // round trip Iterations is still expected to be 3.
                options.CollarSmoothingParameters = new CollarSmoothingParams { IsActive = true };
                FileReaderWriter.WriteInciseOptionsFile(options);
                InciseOptionsFile read = FileReaderWriter.ReadInciseOptionsFile();
                Assert.True(read.ToolCompensationPreference);
                Assert.False(read.AutoLocalThickeningValue);
                Assert.True(read.CollarSmoothingParameters.IsActive);
                Assert.Equal(3, read.CollarSmoothingParameters.Iterations);

                // A file that cannot be written is reported, not set aside as corrupt.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Assert.Throws<IOException>(() => FileReaderWriter.WriteInciseOptionsFile(options));
                }
                // A write failure leaves no "-Corrupt" file behind.
                Assert.False(File.Exists(path + "-Corrupt"));

                // An options file with no settings is treated as corrupt: the read moves it to the
                // "-Corrupt" name, and its return value is not used here.
                File.WriteAllText(path, "<InciseOptions />");
                FileReaderWriter.ReadInciseOptionsFile();
                Assert.False(File.Exists(path));
                Assert.True(File.Exists(path + "-Corrupt"));
                // Once the file has been set aside, there is no options file, and the read returns
                // null.
                Assert.Null(FileReaderWriter.ReadInciseOptionsFile());
            }
            finally
            {
                // File.Delete does not throw for a file that is absent, so cleanup works whichever
                // step the test reached.
                File.Delete(path);
                File.Delete(path + "-Corrupt");
            }
        }
    }
}
