/*
 * Plain data holder for one product record. Every member is a field-backed property with no
 * validation, conversion or change notification, so values are stored exactly as assigned. Unset
 * ints and doubles read as 0, bools as false and strings as null. The numeric limits, counts and
 * durations are not checked against one another. Contact details and the URL slug are stored
 * without any format check.
 */
using System;

namespace ObroZa.Models
{
    public class Product
    {
        int _id;
        int _code;
        string _name;
        string _title;
        string _shortDescription;
        string _longDescription;
        int _sortOrder;
        string _imageUrl;
        bool _hasTranscript;
        int _userId;
        int _opens;
        /// <summary>
        /// WatchTime is a double, while EWatchTime is an int, so copying between them needs an
        /// explicit cast that truncates. For example, (int)12.7 gives 12.
        /// </summary>
        double _watchTime;
        int _validityInDays;
        int _eOpens;
        int _eWatchTime;
        int _eValidity;
        int _updateFrequencyInDays;
        bool _allowSecondScreen;
        bool _autoApprove;
        string _contactName;
        string _contactDescription;
        string _contactEmail;
        string _contactMobile;
        string _supportInfo;
        int _totalAllowedDuration;
        string _allowedDevices;
        int _creditRequired;
        /// <summary>
        /// Size, TotalDuration and TotalAllowedDuration are ints, so each holds at most
        /// 2,147,483,647. AllowedDevices is a single string, not a collection, and nothing here
        /// parses its contents.
        /// </summary>
        int _size;
        int _totalDuration;
        string _urlSlug;
        int _tenantId;
        /// <summary>
        /// EValidityType is a raw int rather than an enum, so any number is accepted.
        /// </summary>
        int _eValidityType;
        bool _analyticsRequired;
        /// <summary>
        /// This is the only nullable member, so an unset date stays distinguishable from a real
        /// one. ValidityInDays and ValidTill are stored independently, and nothing here derives one
        /// from the other. They agree only if callers set both.
        /// </summary>
        DateTime? _validTill;

        public int Id { get => _id; set => _id = value; }

        public int Code { get => _code; set => _code = value; }

        public string Name { get => _name; set => _name = value; }

        public string Title { get => _title; set => _title = value; }

        public string ShortDescription { get => _shortDescription; set => _shortDescription = value; }

        public string LongDescription { get => _longDescription; set => _longDescription = value; }

        public int SortOrder { get => _sortOrder; set => _sortOrder = value; }

        public string ImageUrl { get => _imageUrl; set => _imageUrl = value; }

        public bool HasTranscript { get => _hasTranscript; set => _hasTranscript = value; }

        public int UserId { get => _userId; set => _userId = value; }

        public int Opens { get => _opens; set => _opens = value; }

        public double WatchTime { get => _watchTime; set => _watchTime = value; }

        public int ValidityInDays { get => _validityInDays; set => _validityInDays = value; }

        public int EOpens { get => _eOpens; set => _eOpens = value; }

        public int EWatchTime { get => _eWatchTime; set => _eWatchTime = value; }

        public int EValidity { get => _eValidity; set => _eValidity = value; }

        public int UpdateFrequencyInDays { get => _updateFrequencyInDays; set => _updateFrequencyInDays = value; }

        public bool AllowSecondScreen { get => _allowSecondScreen; set => _allowSecondScreen = value; }

        public bool AutoApprove { get => _autoApprove; set => _autoApprove = value; }

        public string ContactName { get => _contactName; set => _contactName = value; }

        public string ContactDescription { get => _contactDescription; set => _contactDescription = value; }

        public string ContactEmail { get => _contactEmail; set => _contactEmail = value; }

        public string ContactMobile { get => _contactMobile; set => _contactMobile = value; }

        public string SupportInfo { get => _supportInfo; set => _supportInfo = value; }

        public int TotalAllowedDuration { get => _totalAllowedDuration; set => _totalAllowedDuration = value; }

        public string AllowedDevices { get => _allowedDevices; set => _allowedDevices = value; }

        public int CreditRequired { get => _creditRequired; set => _creditRequired = value; }

        public int Size { get => _size; set => _size = value; }

        public int TotalDuration { get => _totalDuration; set => _totalDuration = value; }

        public string UrlSlug { get => _urlSlug; set => _urlSlug = value; }

        public int TenantId { get => _tenantId; set => _tenantId = value; }

        public int EValidityType { get => _eValidityType; set => _eValidityType = value; }

        public bool AnalyticsRequired { get => _analyticsRequired; set => _analyticsRequired = value; }

        public DateTime? ValidTill { get => _validTill; set => _validTill = value; }
    }
}
