/*
 * Writes an uncompressed ZIP64 archive by hand, byte by byte, from every file and subdirectory
 * under a source directory. A first pass writes a local header for each entry, with a ZIP64 extra
 * field, followed by the raw file bytes, and records the stream offset where each header starts. A
 * second pass walks the same entry list in the same order and writes one central directory record
 * per entry, pairing it with the recorded offset. Finally it appends the ZIP64 end of central
 * directory record, its locator and the classic end record. The classic record is filled with 0xFF
 * so readers take counts, size and offset from the ZIP64 record. All multi-byte numbers are
 * written little-endian by shifting and masking.
 */
using System;
using System.IO;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// stores the source directory uncompressed in a ZIP64 archive at the OutPutFile
        /// <paramref name="OutPutFile"/>
        /// <para>NOTE: The output file will be overwritten if it exists. Be careful!</para>
        /// </summary>
        /// <param name="sourceDir">Directory to pack</param>
        /// <param name="OutPutFile">ZIP file to create</param>
        private void CreateZipArchive(string sourceDir, string OutPutFile)
        {
            // Any exception not caught inside the loops ends the method here, and its message is
            // shown.
            try
            {
                ///The offset of the local file header of each entry is saved
                ///for the central directory, this is done,
                ///Because the Local file header struct might be of different width
                ///due to filename width...
                System.Collections.Generic.List<long> localHeaderOffsets = new System.Collections.Generic.List<long>();

                ///Get all maybe subdirectories as well!
                string[] allFiles = System.IO.Directory.GetFileSystemEntries(sourceDir, Resources.StringResources.GetString(36066), System.IO.SearchOption.AllDirectories);

                ///Will hold everything that is 'written' to OutPutFile
                System.IO.FileStream fileStream = System.IO.File.Create(OutPutFile);

                #region pk34 magic number and options

                ///These constants won't change, hence they are just written as byte constants
                ///copied from hexeditor...
                byte[] startfileheader = { 0x50, 0x4b, 0x03, 0x04, 0x2d, 0x00, 0x00, 0x08, 0x00, 0x00 };
                #endregion
                #region some counters...

                ///Keep count of the files added
                int nrFile = 0;
                #endregion

                // Entries include directories as well as files, because GetFileSystemEntries with
                // AllDirectories returns both. Each local header is 10 fixed bytes, 4 bytes of
                // time and date, a 4-byte CRC-32, 8 bytes of sizes, a 2-byte name length and a
                // 2-byte extra length, then the name and the 20-byte ZIP64 extra field, with the
                // stored data directly after it.
                foreach (string file in allFiles)
                {
                    long entryStart = fileStream.Position;
                    // An exception inside this try skips the rest of the current entry, but the
                    // loop goes on with the next path.
                    try
                    {
                        ///if there is a problem to read the file's information, do nothing more
                        FileInfo curFile = new FileInfo(file);

                        ///Remove source dir path from file name for ZIP
                        string fileName = string.Empty;
                        string fileFullName = file;
                        // The entry name is the full path minus sourceDir (without a trailing
                        // separator) and one more character. For example, sourceDir "C:\out" or
                        // "C:\out\" and file "C:\out\sub\a.txt" leave "sub\a.txt" before the
                        // replacement below.
                        fileName = fileFullName.Remove(0, sourceDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);
                        // Every occurrence of resource string 5528 is replaced by resource string
                        // 23818, the same string appended to directory names. The second pass
                        // repeats this, so the local and central records carry identical names.
                        fileName = fileName.Replace(Resources.StringResources.GetString(5528), Resources.StringResources.GetString(23818));

                        ///Append ZIP directory delimiter if this is a directory
                        if ((curFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            fileName += Resources.StringResources.GetString(23818);

                        ///We want to keep track of which files were added
                        nrFile++;

                        #region UPDATE BASED ON FILE INFO

                        ///Update the 'file' pointer
                        long pointer = fileStream.Position;

                        ///Update CD
                        localHeaderOffsets.Add(pointer);

                        ///Write PK34... header to file
                        fileStream.Write(startfileheader, 0, 10);/// PK34..... header
                        #endregion

                        ///Fixed modification time and date...
                        try
                        {
                            // The same 4 bytes go into every entry in both passes, so no entry
                            // carries its file's own timestamp.
                            byte[] timeAndDate = { 35, 62, 0xa7, 76 };
                            fileStream.Write(timeAndDate, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            // A failed write here shows the message in a box, and the entry
                            // continues with the CRC field.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }

                        #region CRC + file length

                        ///Also used by PK34 and PK12 later on
                        int lenFile = 0;
                        try
                        {
                            // Directories get a zero CRC and keep lenFile at 0, so their ZIP64
                            // sizes below are zero as well.
                            if ((curFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                string filePath = file;
                                // The whole file is read into memory here for the CRC, and read
                                // again further down for the data that follows the header.
                                byte[] bytes = System.IO.File.ReadAllBytes(filePath);
                                uint crc = Resources.Checksum.Crc32(bytes);
                                byte[] crcBytes = new byte[4];

                                // The CRC is stored little-endian: 0x12345678 becomes the bytes 78
                                // 56 34 12.
                                crcBytes[3] = (byte)(((crc) >> 24) & 0xFF);
                                crcBytes[2] = (byte)(((crc) >> 16) & 0xFF);
                                crcBytes[1] = (byte)(((crc) >> 8) & 0xFF);
                                crcBytes[0] = (byte)(((crc) >> 0) & 0xFF);
                                fileStream.Write(crcBytes, 0, 4);
                                lenFile = bytes.Length;
                            }
                            else
                            {
                                byte[] crcLenBytes = new byte[4];
                                // Four zero bytes keep the header the same width for directories,
                                // where there is no CRC.
                                fileStream.Write(crcLenBytes, 0, 4);
                            }
                        }
                        catch
                        {
                            // An unreadable file fails the whole entry.
                            throw;
                        }
                        #region FILE LENGTH

                        ///Since we do not compress the ZIP file, compressed size = uncompressed size,
                        ///both are given in the ZIP64 extra field, so here they are marked as 0xFFFFFFFF
                        byte[] uncomLength = { 255, 255, 255, 255, 255, 255, 255, 255 };
                        // Both 4-byte size fields are 0xFFFFFFFF, which in the ZIP64 format tells
                        // readers to take the sizes from the extra field after the name.
                        fileStream.Write(uncomLength, 0, 8);
                        #endregion

                        ///next two bytes are the length of the filename
                        string filenameZip = fileName;
                        // The name length is the count of UTF-8 bytes written below, as two bytes,
                        // low byte first: a 300-byte name gives 0x2C then 0x01.
                        short filenameWidth = (short)System.Text.Encoding.UTF8.GetByteCount(filenameZip);
                        byte lo = (byte)filenameWidth;
                        fileStream.WriteByte(lo);
                        byte hi = (byte)(filenameWidth >> 8);
                        fileStream.WriteByte(hi);

                        ///Length of the ZIP64 extra field
                        byte[] extraFieldLength = { 0x14, 0x00 };
                        // 20 is the 4-byte extra-field header (id and data size) plus the 16 bytes
                        // of data, matching the two 8-byte sizes written below.
                        fileStream.Write(extraFieldLength, 0, 2);

                        ///Write name
                        byte[] zipName = System.Text.Encoding.UTF8.GetBytes(filenameZip);
                        fileStream.Write(zipName, 0, zipName.Length);

                        ///ZIP64 extra field header: id 1, 16 bytes of data
                        byte[] extraFieldHeader = new byte[4];
                        // Bytes 0–1 hold header id 1 and bytes 2–3 hold data size 16, both
                        // little-endian.
                        extraFieldHeader[0] = 1;
                        extraFieldHeader[2] = 0x10;
                        fileStream.Write(extraFieldHeader, 0, 4);

                        ///Next the uncompressed and the compressed length, which are the same...
                        byte[] comLen = new byte[4];
                        // These are the low 32 bits of the size; the zero bytes written after each
                        // copy widen it to 8 bytes, so 1000 bytes becomes E8 03 00 00 00 00 00 00.
                        comLen[3] = (byte)((lenFile >> 24) & 0xFF);
                        comLen[2] = (byte)((lenFile >> 16) & 0xFF);
                        comLen[1] = (byte)((lenFile >> 8) & 0xFF);
                        comLen[0] = (byte)((lenFile >> 0) & 0xFF);
                        fileStream.Write(comLen, 0, 4);

                        // The extra field holds the uncompressed size and then the compressed
                        // size. Both get the same value because the data is stored as is.
                        byte[] zeroFour = new byte[4];
                        fileStream.Write(zeroFour, 0, 4);
                        fileStream.Write(comLen, 0, 4);
                        fileStream.Write(zeroFour, 0, 4);

                        if ((curFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            string filePath = file;
                            byte[] bytes = System.IO.File.ReadAllBytes(filePath);
                            // The data is written right after the extra field, so the next entry's
                            // offset equals this position plus the file length.
                            fileStream.Write(bytes, 0, bytes.Length);/// PK34 and FILE Data
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A half-written entry is cut off again, its offset dropped and its path
                        // cleared, so the second pass writes no record for it.
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        fileStream.Position = entryStart;
                        fileStream.SetLength(entryStart);
                        if (localHeaderOffsets.Remove(entryStart))
                            nrFile--;
                        allFiles[Array.IndexOf(allFiles, file)] = null;
                    }
                }//end foreach

                #region pk12 file list begins here...

                ///Offset where the central directory begins
                long centralDirectoryStart = fileStream.Position;

                ///These constants won't change, hence they are just written as byte constants
                ///copied from hexeditor...
                byte[] centralfileheader = { 80, 75, 0x01, 0x02, 45, 0, 0x0A, 0x00, 0x00, 0x08, 0x00, 0x00 };

                ///Index of the saved local file header offset
                int localCounter = 0;
                // The second pass must visit allFiles in exactly the first pass's order. Otherwise
                // the offsets in localHeaderOffsets would pair with the wrong names.
                nrFile = 0;
                // Each central record repeats the local header fields. It adds comment length,
                // disk, attribute and offset fields, and a 24-byte ZIP64 extra field that carries
                // the local header offset.
                foreach (string file in allFiles)
                {
                    // Entries the first pass left out get no record.
                    if (file == null)
                        continue;
                    long recordStart = fileStream.Position;
                    try
                    {
                        ///if there is a problem to read the file's information, do nothing more
                        FileInfo curFile = new FileInfo(file);

                        ///Remove source dir path from file name for ZIP
                        string fileName = string.Empty;
                        string fileFullName = file;
                        fileName = fileFullName.Remove(0, sourceDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);
                        fileName = fileName.Replace(Resources.StringResources.GetString(5528), Resources.StringResources.GetString(23818));

                        ///Append ZIP directory delimiter if this is a directory
                        if ((curFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            fileName += Resources.StringResources.GetString(23818);

                        ///We want to keep track of which files were added
                        nrFile++;


                        #region pk12 etc...


                        ///We have an idea about the structure/syntax of pk12 (file list),
                        ///so write it...
                        fileStream.Write(centralfileheader, 0, 12);/// PK12..... header
                        #endregion

                        ///Fixed modification time and date...
                        try
                        {
                            // The time and date match the local header.
                            byte[] timeAndDate = { 35, 62, 0xa7, 76 };
                            fileStream.Write(timeAndDate, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }

                        #region CRC + file length

                        int lenFile = 0;
                        try
                        {
                            // The CRC and size are recomputed by reading the file again, so they
                            // match the local header as long as the file has not changed between
                            // passes.
                            if ((curFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {

                                string filePath = file;
                                byte[] bytes = System.IO.File.ReadAllBytes(filePath);
                                uint crc = Resources.Checksum.Crc32(bytes);
                                byte[] crcBytes = new byte[4];

                                crcBytes[3] = (byte)(((crc) >> 24) & 0xFF);
                                crcBytes[2] = (byte)(((crc) >> 16) & 0xFF);
                                crcBytes[1] = (byte)(((crc) >> 8) & 0xFF);
                                crcBytes[0] = (byte)(((crc) >> 0) & 0xFF);
                                fileStream.Write(crcBytes, 0, 4);
                                lenFile = bytes.Length;

                            }
                            else
                            {
                                byte[] crcLenBytes = new byte[4];
                                fileStream.Write(crcLenBytes, 0, 4);
                            }
                        }
                        catch
                        {
                            // An unreadable file fails the whole entry.
                            throw;
                        }


                        #region FILE LENGTH

                        ///Since we do not compress the ZIP file, compressed size = uncompressed size,
                        ///both are given in the ZIP64 extra field, so here they are marked as 0xFFFFFFFF
                        byte[] uncomLength = { 255, 255, 255, 255, 255, 255, 255, 255 };
                        // As in the local header, 0xFFFFFFFF sizes defer to the ZIP64 extra field.
                        fileStream.Write(uncomLength, 0, 8);
                        #endregion

                        ///next two bytes are the length of the filename
                        string filenameZip = fileName;
                        short filenameWidth = (short)System.Text.Encoding.UTF8.GetByteCount(filenameZip);
                        byte lo = (byte)filenameWidth;
                        fileStream.WriteByte(lo);
                        byte hi = (byte)(filenameWidth >> 8);
                        fileStream.WriteByte(hi);

                        ///Length of the ZIP64 extra field
                        byte[] extraFieldLength = { 0x1C, 0x00 };
                        // 28 is the 4-byte extra header plus 24 bytes: the two 8-byte sizes and
                        // the 8-byte local header offset.
                        fileStream.Write(extraFieldLength, 0, 2);



                        //------------------------------
                        byte[] commentDiskAndAttributes = new byte[8];
                        // In the central record layout, these 8 zero bytes cover the comment
                        // length, the disk number start, the internal attributes and the low two
                        // bytes of the external attributes.
                        fileStream.Write(commentDiskAndAttributes, 0, 8);

                        // The first two bytes complete the external attributes and are the same
                        // for files and directories. The last four set the 32-bit local header
                        // offset to 0xFFFFFFFF, so readers take it from the extra field.
                        byte[] attributesAndOffset = { 0xEd, 0x41, 0xff, 0xff, 0xff, 0xff };
                        fileStream.Write(attributesAndOffset, 0, 6);

                        //------------------------------


                        ///Write name
                        byte[] zipName = System.Text.Encoding.UTF8.GetBytes(filenameZip);
                        fileStream.Write(zipName, 0, zipName.Length);

                        ///ZIP64 extra field header: id 1, 24 bytes of data
                        byte[] extraFieldHeader = new byte[4];
                        extraFieldHeader[0] = 1;
                        // The data size is 24 (0x18), for three 8-byte values.
                        extraFieldHeader[2] = 0x18;
                        fileStream.Write(extraFieldHeader, 0, 4);

                        ///Next the uncompressed and the compressed length, which are the same...
                        byte[] comLen = new byte[4];

                        comLen[3] = (byte)((lenFile >> 24) & 0xFF);
                        comLen[2] = (byte)((lenFile >> 16) & 0xFF);
                        comLen[1] = (byte)((lenFile >> 8) & 0xFF);
                        comLen[0] = (byte)((lenFile >> 0) & 0xFF);
                        fileStream.Write(comLen, 0, 4);

                        byte[] zeroFour = new byte[4];
                        fileStream.Write(zeroFour, 0, 4);
                        fileStream.Write(comLen, 0, 4);
                        fileStream.Write(zeroFour, 0, 4);



                        //------------------------------
                        byte[] localHeaderOffset = new byte[8];
                        // This is the saved offset of the matching local header, written in full
                        // 64 bits little-endian. For example, offset 0x100000000 sets only
                        // localHeaderOffset[4] to 1. localCounter advances only after this write.
                        localHeaderOffset[7] = (byte)((localHeaderOffsets[localCounter] >> 56) & 0xFF);
                        localHeaderOffset[6] = (byte)((localHeaderOffsets[localCounter] >> 48) & 0xFF);
                        localHeaderOffset[5] = (byte)((localHeaderOffsets[localCounter] >> 40) & 0xFF);
                        localHeaderOffset[4] = (byte)((localHeaderOffsets[localCounter] >> 32) & 0xFF);
                        localHeaderOffset[3] = (byte)((localHeaderOffsets[localCounter] >> 24) & 0xFF);
                        localHeaderOffset[2] = (byte)((localHeaderOffsets[localCounter] >> 16) & 0xFF);
                        localHeaderOffset[1] = (byte)((localHeaderOffsets[localCounter] >> 8) & 0xFF);
                        localHeaderOffset[0] = (byte)((localHeaderOffsets[localCounter] >> 0) & 0xFF);
                        fileStream.Write(localHeaderOffset, 0, 8);

                        //------------------------------
                        localCounter++;


                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // The half-written record is cut off again and its entry dropped from the
                        // count; the next record pairs with the next saved offset.
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        fileStream.Position = recordStart;
                        fileStream.SetLength(recordStart);
                        localHeaderOffsets.RemoveAt(localCounter);
                    }
                }//end foreach

                ///The ZIP64 end records hold where the central directory begins and how long it is...

                #region pk56

                long zip64EndIndex = fileStream.Position;

                // The ZIP64 end of central directory record begins here. In the format, these 16
                // bytes are the signature, the 8-byte record size and two 2-byte version fields.
                byte[] endCentralDirectoryBegin = { 80, 75, 6, 6, 44, 0, 0, 0, 0, 0, 0, 0, 45, 0, 10, 0 };
                try
                {
                    fileStream.Write(endCentralDirectoryBegin, 0, endCentralDirectoryBegin.Length);
                }
                catch { }

                byte[] zero8 = new byte[8];
                // The number of this disk and the disk where the central directory starts are 4
                // zero bytes each, because the archive is a single file.
                fileStream.Write(zero8, 0, 8);

                byte[] count = new byte[4];
                // The entry count is the number of saved local header offsets. It is written as 4
                // bytes plus 4 zero bytes to form the 8-byte entries-on-this-disk value, and the
                // next two writes repeat it as the 8-byte total.
                count[3] = (byte)((localHeaderOffsets.Count >> 24) & 0xFF);
                count[2] = (byte)((localHeaderOffsets.Count >> 16) & 0xFF);
                count[1] = (byte)((localHeaderOffsets.Count >> 8) & 0xFF);
                count[0] = (byte)((localHeaderOffsets.Count >> 0) & 0xFF);
                fileStream.Write(count, 0, 4);

                fileStream.Write(zero8, 0, 4);
                fileStream.Write(count, 0, 4);

                fileStream.Write(zero8, 0, 4);

                byte[] centralDirectorySize = new byte[8];
                // The central directory size is the distance from its start to the start of this
                // record. For example, a directory starting at 1000 with this record at 1250 gives
                // 250.
                centralDirectorySize[7] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 56) & 0xFF);
                centralDirectorySize[6] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 48) & 0xFF);
                centralDirectorySize[5] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 40) & 0xFF);
                centralDirectorySize[4] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 32) & 0xFF);
                centralDirectorySize[3] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 24) & 0xFF);
                centralDirectorySize[2] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 16) & 0xFF);
                centralDirectorySize[1] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 8) & 0xFF);
                centralDirectorySize[0] = (byte)(((zip64EndIndex - centralDirectoryStart) >> 0) & 0xFF);

                fileStream.Write(centralDirectorySize, 0, 8);


                byte[] offsetBytes = new byte[8];
                // This is the offset where the central directory begins, saved just after the last
                // local entry was written.
                offsetBytes[7] = (byte)((centralDirectoryStart >> 56) & 0xFF);
                offsetBytes[6] = (byte)((centralDirectoryStart >> 48) & 0xFF);
                offsetBytes[5] = (byte)((centralDirectoryStart >> 40) & 0xFF);
                offsetBytes[4] = (byte)((centralDirectoryStart >> 32) & 0xFF);
                offsetBytes[3] = (byte)((centralDirectoryStart >> 24) & 0xFF);
                offsetBytes[2] = (byte)((centralDirectoryStart >> 16) & 0xFF);
                offsetBytes[1] = (byte)((centralDirectoryStart >> 8) & 0xFF);
                offsetBytes[0] = (byte)((centralDirectoryStart >> 0) & 0xFF);

                fileStream.Write(offsetBytes, 0, 8);


                // The ZIP64 end locator follows: the signature, a 4-byte disk number, the 8-byte
                // offset of the ZIP64 end record and a 4-byte total disk count.
                byte[] zip64LocatorSignature = { 80, 75, 6, 7 };
                try
                {
                    fileStream.Write(zip64LocatorSignature, 0, zip64LocatorSignature.Length);
                }
                catch { }

                fileStream.Write(zero8, 0, 4);

                // The buffer is reused to hold the offset taken just before the ZIP64 end record
                // was written, which readers use to find that record.
                offsetBytes[7] = (byte)((zip64EndIndex >> 56) & 0xFF);
                offsetBytes[6] = (byte)((zip64EndIndex >> 48) & 0xFF);
                offsetBytes[5] = (byte)((zip64EndIndex >> 40) & 0xFF);
                offsetBytes[4] = (byte)((zip64EndIndex >> 32) & 0xFF);
                offsetBytes[3] = (byte)((zip64EndIndex >> 24) & 0xFF);
                offsetBytes[2] = (byte)((zip64EndIndex >> 16) & 0xFF);
                offsetBytes[1] = (byte)((zip64EndIndex >> 8) & 0xFF);
                offsetBytes[0] = (byte)((zip64EndIndex >> 0) & 0xFF);

                fileStream.Write(offsetBytes, 0, 8);
                // The total disk count is 1, written as a 4-byte little-endian value: the byte 1
                // and then three zero bytes.
                fileStream.WriteByte(1);

                fileStream.Write(zero8, 0, 3);
                //---------------------------------------------------------------
                byte[] endRecordSignature = { 80, 75, 5, 6 };
                try
                {
                    // The classic end of central directory record comes last, because readers
                    // search backwards from the end of the file for its signature.
                    fileStream.Write(endRecordSignature, 0, endRecordSignature.Length);
                }
                catch { }
                // After the signature come two 2-byte disk numbers, two 2-byte entry counts, a
                // 4-byte size and a 4-byte offset, all 0xFF so readers use the ZIP64 values. The
                // last two zero bytes are an empty comment length.
                byte[] endRecordFields = { 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 0, 0 };
                try
                {
                    fileStream.Write(endRecordFields, 0, endRecordFields.Length);
                }
                catch { }



                #endregion
                #region close streams..

                // Closing flushes any buffered bytes to OutPutFile and releases the file.
                fileStream.Close();



                #endregion
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
#endregion
