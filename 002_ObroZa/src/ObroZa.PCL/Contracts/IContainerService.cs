/*
 * Declares the contract for a protected content container. It exposes read-only metadata about the
 * content, publisher, product, contact, activation and validity. It also declares calls to
 * initialise with a key, open a container file, read, create and delete the files inside it as
 * streams, and close it.
 */
using System;
using System.IO;

namespace ObroZa.Contracts
{
    public interface IContainerService
    {
        Int64 contentid { get; }
        string contentname { get; }
        string contenttitle { get; }
        Int64 sortorder { get; }
        Int64 contentkey { get; }
        Int64 contenttype { get; }
        string filename { get; }
        Int64 contentsize { get; }
        string extension { get; }
        string imageurl { get; }
        Int64 durationinseconds { get; }
        string mimetype { get; }
        string displayname { get; }
        Int64 publisherid { get; }
        string publishername { get; }
        string publisheremail { get; }
        bool allowedsecondscreen { get; }
        DateTime encryptiondate { get; }
        Int64 contentlength { get; }
        Int64 productid { get; }
        Int64 productcode { get; }
        string productname { get; }
        string contactname { get; }
        string contactmobile { get; }
        string contactemail { get; }
        Int64 eopens { get; }
        Int64 ewatchtime { get; }
        Int64 evalidity { get; }
        Int64 opens { get; }
        string watchtime { get; }
        Int64 validity { get; }
        Int64 validityindays { get; }
        Int64 tenantid { get; }
        Int64 revision { get; }
        bool IsCorrupted { get; }
        Int64 activationid { get; }
        string serialkey { get; }
        string devicekey { get; }
        DateTime activationstartdate { get; }
        /// <summary>
        /// Typed Int64 while EValidityTypes has a short base, so comparing it with that enum needs
        /// an explicit conversion.
        /// </summary>
        Int64 validitytype { get; }
        DateTime activationenddate { get; }
        string defaultquality { get; }
        string PasswordEntryID { get; }
    
        void Init(string key);

        bool FileExists(string fileName);

        bool Active { get; }

        /// <summary>
        /// Omitting readOnly opens the container for writing, since the parameter defaults to
        /// false.
        /// </summary>
        void Open(string containerFile, string key, bool readOnly = false);

        Stream OpenFile(string fileName, string key, string password = "");

        Stream OpenFileEx(string fileName, string key);

        /// <summary>
        /// Unlike OpenFileEx, this takes no key argument.
        /// </summary>
        Stream CreateFileEx(string fileName);

        /// <summary>
        /// Fully qualified because the file imports only System and System.IO.
        /// </summary>
        ObroZa.Models.Product GetProduct();

        void DeleteFile(string fileName);

        void Close(bool force = false);
    }
}
