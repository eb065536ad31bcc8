/*
 * Plain data holder bundling a file path with two parallel sets of strings: an m3u8 file with its
 * own client id and secret, and a key file with its own client id and secret. All members are
 * unvalidated field-backed strings that start as null until assigned.
 */
namespace ObroZa.Models
{
    public class RiosInit
    {
        string _filepath;
        string _m3u8file;
        string _m3u8clientid;
        string _m3u8clientsecret;
        string _keyfile;
        string _keyclientid;
        string _keyclientsecret;

        public string FilePath { get => _filepath; set => _filepath = value; }

        public string M3u8File { get => _m3u8file; set => _m3u8file = value; }

        public string M3u8ClientId { get => _m3u8clientid; set => _m3u8clientid = value; }

        public string M3u8ClientSecret { get => _m3u8clientsecret; set => _m3u8clientsecret = value; }

        public string KeyFile { get => _keyfile; set => _keyfile = value; }

        public string KeyClientId { get => _keyclientid; set => _keyclientid = value; }

        public string KeyClientSecret { get => _keyclientsecret; set => _keyclientsecret = value; }

    }
}
