/*
 * Holds a file version header made of company, machine, version and date, read from and written to
 * a 40-byte field. ParseFileVersion decodes the field and checks the company and machine segments
 * against the stored ones. Only then does it replace the version text, its three byte parts and
 * the date. GetVersionBytes writes a string built from the application version rather than from
 * the parsed values. Default puts every field back to its starting value.
 */
using System;
using System.Text;

namespace OBDATEC
{
    public class FileVersion
    {
        private string szCompany = "IXREMEX";
        private string szMachine = "PST";
        private string szVersion = "5.0.0";
        private string szDate = "20160901";
        private byte _fileSourceNum = 5;
        private byte _majorNum = 0;
        private byte _minorNum = 0;

        public string VersionString { get { return szVersion; } }
        public string DateString { get { return szDate; } }
        public byte FileSourceNum { get { return _fileSourceNum; } }
        public byte MajorNum { get { return _majorNum; } }
        public byte MinorNum { get { return _minorNum; } }

        public FileVersion() 
        {            

        }

        public bool ParseFileVersion(byte[] bytes,int bytelen = 40)
        {
            // Always decodes 40 bytes whatever bytelen says, so bytes must hold at least 40; any
            // zero padding stays in the last segment until the date is trimmed.
            string sVersion = Encoding.UTF8.GetString(bytes, 0, 40);
            char[] separators = { '-', '-', '-' };
            // The limit of 4 keeps any further '-' inside the date part; e.g.
            // "IXREMEX-PST-5.0.0-20160901" plus zero padding gives IXREMEX, PST, 5.0.0 and the
            // padded date.
            string[] segmentations = sVersion.Split(separators, 4);
            if (segmentations == null || segmentations.Length < 4) return false;
            if(segmentations[0].CompareTo(szCompany)!=0) return false;
            if(segmentations[1].CompareTo(szMachine)!=0) return false;
            separators[0] = '.';
            separators[1] = '.';
            separators[2] = '.';
            string[] verseg = segmentations[2].Split(separators,3);
            if (verseg == null || verseg.Length < 3) return false;
            szVersion = segmentations[2];
            // Each part must be a number from 0 to 255, otherwise byte.Parse throws instead of
            // returning false, and szVersion has already been replaced.
            _fileSourceNum = byte.Parse(verseg[0]);
            _majorNum = byte.Parse(verseg[1]);
            _minorNum = byte.Parse(verseg[2]);
            szDate = segmentations[3].TrimEnd((char)0);
            return true;
        }

        public void GetVersionBytes(ref byte[] bytes, int bytelen)
        {
            if (bytelen < 40)
            {
                return;
            }
            ShareElement.memset(bytes, 0, 40);
            string sUpdateVersion = GenerateNewVersion();
            // The text comes from GenerateNewVersion, not from the fields filled by
            // ParseFileVersion.
            Encoding.UTF8.GetBytes(sUpdateVersion, 0, sUpdateVersion.Length, bytes,0);
        }

        public string GenerateNewVersion()
        {
            return "IXREMEX-PST-"+myAppVersionInfo.AppVersion+"-"+myAppVersionInfo.AppVersionDate;
        }

        public void Default()
        {
            szCompany = "IXREMEX";
            szMachine = "PST";
            szVersion = "5.0.0";
            szDate = "20160901";
            _fileSourceNum = 5;
            _majorNum = 0;
            _minorNum = 0;
        }
    }
}
