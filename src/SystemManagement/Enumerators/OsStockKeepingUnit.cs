/*
 * Maps Windows product (SKU) numbers to named members, each carrying a display label in
 * DefaultValue that can be reached only through reflection on the member's field. The members are
 * exact codes, not bits: the enum has no [Flags], and OR-ing two members lands on an unrelated
 * product. For example, PRODUCT_ULTIMATE (1) | PRODUCT_HOME_BASIC (2) gives 3, which is
 * PRODUCT_HOME_PREMIUM. Numbers run upward from 0 to 0x92 with gaps, plus one negative member at
 * the end, so an integer cast into this type either names a member or falls into a gap.
 */
using System.ComponentModel;

namespace QuavaVex.SystemManagement.Enumerators {
    /// <summary>
    /// The underlying type is int, and 0 is PRODUCT_UNDEFINED, so default(OsStockKeepingUnit) and
    /// any unset field of this type read as the undefined product rather than as an unnamed value.
    /// </summary>
    public enum OsStockKeepingUnit {
        [DefaultValue("Неизвестный продукт")] PRODUCT_UNDEFINED = 0x00000000,
        [DefaultValue("Ultimate")] PRODUCT_ULTIMATE = 0x00000001,
        [DefaultValue("Home Basic")] PRODUCT_HOME_BASIC = 0x00000002,
        [DefaultValue("Home Premium")] PRODUCT_HOME_PREMIUM = 0x00000003,
        [DefaultValue("Windows 10 Enterprise")] PRODUCT_ENTERPRISE = 0x00000004,
        [DefaultValue("Home Basic N")] PRODUCT_HOME_BASIC_N = 0x00000005,
        [DefaultValue("Business")] PRODUCT_BUSINESS = 0x00000006,
        /// <summary>
        /// Full and core installations of the same edition have separate numbers, for example
        /// Datacenter full at 0x08 and core at 0x0C, so a check for an edition has to name each
        /// variant.
        /// </summary>
        [DefaultValue("Server Standard (full installation)")] PRODUCT_STANDARD_SERVER = 0x00000007,
        [DefaultValue("Server Datacenter (full installation)")] PRODUCT_DATACENTER_SERVER = 0x00000008,
        [DefaultValue("Windows Small Business Server")] PRODUCT_SMALLBUSINESS_SERVER = 0x00000009,
        [DefaultValue("Server Enterprise (full installation)")] PRODUCT_ENTERPRISE_SERVER = 0x0000000A,
        [DefaultValue("Starter")] PRODUCT_STARTER = 0x0000000B,
        [DefaultValue("Server Datacenter (core installation, Windows Server 2008 R2 and earlier)")] PRODUCT_DATACENTER_SERVER_CORE = 0x0000000C,
        [DefaultValue("Server Standard (core installation, Windows Server 2008 R2 and earlier)")] PRODUCT_STANDARD_SERVER_CORE = 0x0000000D,
        [DefaultValue("Server Enterprise (core installation)")] PRODUCT_ENTERPRISE_SERVER_CORE = 0x0000000E,
        [DefaultValue("Server Enterprise for Itanium-based Systems")] PRODUCT_ENTERPRISE_SERVER_IA64 = 0x0000000F,
        [DefaultValue("Business N")] PRODUCT_BUSINESS_N = 0x00000010,
        [DefaultValue("Web Server (full installation)")] PRODUCT_WEB_SERVER = 0x00000011,
        [DefaultValue("HPC Edition")] PRODUCT_CLUSTER_SERVER = 0x00000012,
        [DefaultValue("Windows Storage Server 2008 R2 Essentials")] PRODUCT_HOME_SERVER = 0x00000013,
        [DefaultValue("Storage Server Express")] PRODUCT_STORAGE_EXPRESS_SERVER = 0x00000014,
        [DefaultValue("Storage Server Standard")] PRODUCT_STORAGE_STANDARD_SERVER = 0x00000015,
        [DefaultValue("Storage Server Workgroup")] PRODUCT_STORAGE_WORKGROUP_SERVER = 0x00000016,
        [DefaultValue("Storage Server Enterprise")] PRODUCT_STORAGE_ENTERPRISE_SERVER = 0x00000017,
        [DefaultValue("Windows Server 2008 for Windows Essential Server Solutions")] PRODUCT_SERVER_FOR_SMALLBUSINESS = 0x00000018,
        [DefaultValue("Small Business Server Premium")] PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 0x00000019,
        [DefaultValue("Home Premium N")] PRODUCT_HOME_PREMIUM_N = 0x0000001A,
        [DefaultValue("Windows 10 Enterprise N")] PRODUCT_ENTERPRISE_N = 0x0000001B,
        [DefaultValue("Ultimate N")] PRODUCT_ULTIMATE_N = 0x0000001C,
        [DefaultValue("Web Server (core installation)")] PRODUCT_WEB_SERVER_CORE = 0x0000001D,
        [DefaultValue("Windows Essential Business Server Management Server")] PRODUCT_MEDIUMBUSINESS_SERVER_MANAGEMENT = 0x0000001E,
        [DefaultValue("Windows Essential Business Server Security Server")] PRODUCT_MEDIUMBUSINESS_SERVER_SECURITY = 0x0000001F,
        [DefaultValue("Windows Essential Business Server Messaging Server")] PRODUCT_MEDIUMBUSINESS_SERVER_MESSAGING = 0x00000020,
        [DefaultValue("Server Foundation")] PRODUCT_SERVER_FOUNDATION = 0x00000021,
        [DefaultValue("Windows Home Server 2011")] PRODUCT_HOME_PREMIUM_SERVER = 0x00000022,
        [DefaultValue("Windows Server 2008 without Hyper-V for Windows Essential Server Solutions")] PRODUCT_SERVER_FOR_SMALLBUSINESS_V = 0x00000023,
        /// <summary>
        /// The without-Hyper-V variants take their own block from 0x23 to 0x29 (35 to 41), apart
        /// from the full and core codes of the editions they mirror.
        /// </summary>
        [DefaultValue("Server Standard without Hyper-V")] PRODUCT_STANDARD_SERVER_V = 0x00000024,
        [DefaultValue("Server Datacenter without Hyper-V (full installation)")] PRODUCT_DATACENTER_SERVER_V = 0x00000025,
        [DefaultValue("Server Enterprise without Hyper-V (full installation)")] PRODUCT_ENTERPRISE_SERVER_V = 0x00000026,
        [DefaultValue("Server Datacenter without Hyper-V (core installation)")] PRODUCT_DATACENTER_SERVER_CORE_V = 0x00000027,
        [DefaultValue("Server Standard without Hyper-V (core installation)")] PRODUCT_STANDARD_SERVER_CORE_V = 0x00000028,
        [DefaultValue("Server Enterprise without Hyper-V (core installation)")] PRODUCT_ENTERPRISE_SERVER_CORE_V = 0x00000029,
        [DefaultValue("Microsoft Hyper-V Server")] PRODUCT_HYPERV = 0x0000002A,
        [DefaultValue("Storage Server Express (core installation)")] PRODUCT_STORAGE_EXPRESS_SERVER_CORE = 0x0000002B,
        [DefaultValue("Storage Server Standard (core installation)")] PRODUCT_STORAGE_STANDARD_SERVER_CORE = 0x0000002C,
        [DefaultValue("Storage Server Workgroup (core installation)")] PRODUCT_STORAGE_WORKGROUP_SERVER_CORE = 0x0000002D,
        [DefaultValue("Storage Server Enterprise (core installation)")] PRODUCT_STORAGE_ENTERPRISE_SERVER_CORE = 0x0000002E,
        [DefaultValue("Starter N")] PRODUCT_STARTER_N = 0x0000002F,
        /// <summary>
        /// 0x30 is 48 and 0x31 is 49, so a reported value of 48 casts to PRODUCT_PROFESSIONAL.
        /// </summary>
        [DefaultValue("Windows 10 Pro")] PRODUCT_PROFESSIONAL = 0x00000030,
        [DefaultValue("Windows 10 Pro N")] PRODUCT_PROFESSIONAL_N = 0x00000031,
        [DefaultValue("Windows Small Business Server 2011 Essentials")] PRODUCT_SB_SOLUTION_SERVER = 0x00000032,
        [DefaultValue("Server For SB Solutions")] PRODUCT_SERVER_FOR_SB_SOLUTIONS = 0x00000033,
        [DefaultValue("Server Solutions Premium")] PRODUCT_STANDARD_SERVER_SOLUTIONS = 0x00000034,
        [DefaultValue("Server Solutions Premium (core installation)")] PRODUCT_STANDARD_SERVER_SOLUTIONS_CORE = 0x00000035,
        /// <summary>
        /// Its label equals that of PRODUCT_SERVER_FOR_SB_SOLUTIONS at 0x33, so only the number
        /// 0x36 distinguishes the two.
        /// </summary>
        [DefaultValue("Server For SB Solutions")] PRODUCT_SB_SOLUTION_SERVER_EM = 0x00000036,
        [DefaultValue("Server For SB Solutions EM")] PRODUCT_SERVER_FOR_SB_SOLUTIONS_EM = 0x00000037,
        [DefaultValue("Windows MultiPoint Server")] PRODUCT_SOLUTION_EMBEDDEDSERVER = 0x00000038,
        [DefaultValue("Windows MultiPoint Server (core installation)")] PRODUCT_SOLUTION_EMBEDDEDSERVER_CORE = 0x00000039,
        [DefaultValue("Professional Embedded*")] PRODUCT_PROFESSIONAL_EMBEDDED = 0x0000003A,
        [DefaultValue("Windows Essential Server Solution Management")] PRODUCT_ESSENTIALBUSINESS_SERVER_MGMT = 0x0000003B,
        [DefaultValue("Windows Essential Server Solution Additional")] PRODUCT_ESSENTIALBUSINESS_SERVER_ADDL = 0x0000003C,
        [DefaultValue("Windows Essential Server Solution Management SVC")] PRODUCT_ESSENTIALBUSINESS_SERVER_MGMTSVC = 0x0000003D,
        [DefaultValue("Windows Essential Server Solution Additional SVC")] PRODUCT_ESSENTIALBUSINESS_SERVER_ADDLSVC = 0x0000003E,
        /// <summary>
        /// Shares its label with PRODUCT_SMALLBUSINESS_SERVER_PREMIUM at 0x19, so a lookup from
        /// label back to member finds two candidates; only the numbers 0x19 and 0x3F keep them
        /// apart.
        /// </summary>
        [DefaultValue("Small Business Server Premium")] PRODUCT_SMALLBUSINESS_SERVER_PREMIUM_CORE = 0x0000003F,
        [DefaultValue("Server Hyper Core V")] PRODUCT_CLUSTER_SERVER_V = 0x00000040,
        [DefaultValue("Embedded *")] PRODUCT_EMBEDDED = 0x00000041,
        [DefaultValue("Starter E*")] PRODUCT_STARTER_E = 0x00000042,
        [DefaultValue("Home Basic E*")] PRODUCT_HOME_BASIC_E = 0x00000043,
        [DefaultValue("Home Premium E*")] PRODUCT_HOME_PREMIUM_E = 0x00000044,
        [DefaultValue("Professional E*")] PRODUCT_PROFESSIONAL_E = 0x00000045,
        [DefaultValue("Windows 10 Enterprise E")] PRODUCT_ENTERPRISE_E = 0x00000046,
        [DefaultValue("Ultimate E*")] PRODUCT_ULTIMATE_E = 0x00000047,
        [DefaultValue("Windows 10 Enterprise Evaluation")] PRODUCT_ENTERPRISE_EVALUATION = 0x00000048,
        /// <summary>
        /// After 0x48 (72) the numbers jump to 0x4C (76), so 0x49 to 0x4B have no member. Casting
        /// one of them, say 0x49, gives a value whose ToString is "73" and for which Enum.IsDefined
        /// is false.
        /// </summary>
        [DefaultValue("Windows MultiPoint Server Standard (full installation)")] PRODUCT_MULTIPOINT_STANDARD_SERVER = 0x0000004C,
        [DefaultValue("Windows MultiPoint Server Premium (full installation)")] PRODUCT_MULTIPOINT_PREMIUM_SERVER = 0x0000004D,
        /// <summary>
        /// 0x4E (78) has no member; it falls between the MultiPoint Premium entry at 0x4D and this
        /// one at 0x4F.
        /// </summary>
        [DefaultValue("Server Standard (evaluation installation)")] PRODUCT_STANDARD_EVALUATION_SERVER = 0x0000004F,
        [DefaultValue("Server Datacenter (evaluation installation)")] PRODUCT_DATACENTER_EVALUATION_SERVER = 0x00000050,
        /// <summary>
        /// 0x51 to 0x53 are skipped, so the next member after 0x50 is this one at 0x54 (84).
        /// </summary>
        [DefaultValue("Windows 10 Enterprise N Evaluation")] PRODUCT_ENTERPRISE_N_EVALUATION = 0x00000054,
        [DefaultValue("Embedded Automotive*")] PRODUCT_EMBEDDED_AUTOMOTIVE = 0x00000055,
        [DefaultValue("Embedded Industry A*")] PRODUCT_EMBEDDED_INDUSTRY_A = 0x00000056,
        [DefaultValue("Windows ThinPC")] PRODUCT_THINPC = 0x00000057,
        [DefaultValue("Embeded A*")] PRODUCT_EMBEDDED_A = 0x00000058,
        [DefaultValue("Embeded Industry*")] PRODUCT_EMBEDDED_INDUSTRY = 0x00000059,
        [DefaultValue("Embeded E*")] PRODUCT_EMBEDDED_E = 0x0000005A,
        [DefaultValue("Embeded Industry E*")] PRODUCT_EMBEDDED_INDUSTRY_E = 0x0000005B,
        [DefaultValue("Embeded Industry A E*")] PRODUCT_EMBEDDED_INDUSTRY_A_E = 0x0000005C,
        /// <summary>
        /// 0x5D and 0x5E have no member, and numbering resumes here at 0x5F (95).
        /// </summary>
        [DefaultValue("Storage Server Workgroup (evaluation installation)")] PRODUCT_STORAGE_WORKGROUP_EVALUATION_SERVER = 0x0000005F,
        [DefaultValue("Storage Server Standard (evaluation installation)")] PRODUCT_STORAGE_STANDARD_EVALUATION_SERVER = 0x00000060,
        [DefaultValue("Windows 10 Home ARM*")] PRODUCT_CORE_ARM = 0x00000061,
        [DefaultValue("Windows 10 Home N")] PRODUCT_CORE_N = 0x00000062,
        [DefaultValue("Windows 10 Home China")] PRODUCT_CORE_COUNTRYSPECIFIC = 0x00000063,
        [DefaultValue("Windows 10 Home Single Language")] PRODUCT_CORE_SINGLELANGUAGE = 0x00000064,
        /// <summary>
        /// 0x65 is 101; it comes after the four PRODUCT_CORE variants at 0x61 to 0x64 rather than
        /// before them.
        /// </summary>
        [DefaultValue("Windows 10 Home")] PRODUCT_CORE = 0x00000065,
        /// <summary>
        /// 0x66 (102) is skipped between PRODUCT_CORE at 0x65 and this member at 0x67.
        /// </summary>
        [DefaultValue("Professional with Media Center")] PRODUCT_PROFESSIONAL_WMC = 0x00000067,
        [DefaultValue("Windows 10 Mobile")] PRODUCT_MOBILE_CORE = 0x00000068,
        [DefaultValue("Embedded Industry Evaluation*")] PRODUCT_EMBEDDED_INDUSTRY_EVAL = 0x00000069,
        [DefaultValue("Embedded Industry E Evaluation*")] PRODUCT_EMBEDDED_INDUSTRY_E_EVAL = 0x0000006A,
        [DefaultValue("Embedded Evaluation*")] PRODUCT_EMBEDDED_EVAL = 0x0000006B,
        [DefaultValue("Embedded E Evaluation*")] PRODUCT_EMBEDDED_E_EVAL = 0x0000006C,
        [DefaultValue("Windows 10 Home Server*")] PRODUCT_CORE_SERVER = 0x0000006D,
        [DefaultValue("Cloud Storage Server*")] PRODUCT_CLOUD_STORAGE_SERVER = 0x0000006E,
        [DefaultValue("Core connected*")] PRODUCT_CORE_CONNECTED = 0x0000006F,
        [DefaultValue("Professional Student*")] PRODUCT_PROFESSIONAL_STUDENT = 0x00000070,
        [DefaultValue("Core connected N*")] PRODUCT_CORE_CONNECTED_N = 0x00000071,
        [DefaultValue("Professional Student N*")] PRODUCT_PROFESSIONAL_STUDENT_N = 0x00000072,
        [DefaultValue("Core connected single language*")] PRODUCT_CORE_CONNECTED_SINGLELANGUAGE = 0x00000073,
        [DefaultValue("Core connected country specific*")] PRODUCT_CORE_CONNECTED_COUNTRYSPECIFIC = 0x00000074,
        /// <summary>
        /// 0x75 to 0x78 (117 to 120) are unused, and the education entries start at 0x79 (121).
        /// </summary>
        [DefaultValue("Windows 10 Education")] PRODUCT_EDUCATION = 0x00000079,
        [DefaultValue("Windows 10 Education N")] PRODUCT_EDUCATION_N = 0x0000007A,
        [DefaultValue("Windows 10 IoT Core")] PRODUCT_IOTUAP = 0x0000007B,
        /// <summary>
        /// 0x7C (124) has no member, between the IoT Core entry at 0x7B and this one at 0x7D.
        /// </summary>
        [DefaultValue("Windows 10 Enterprise 2015 LTSB")] PRODUCT_ENTERPRISE_S = 0x0000007D,
        [DefaultValue("Windows 10 Enterprise 2015 LTSB N")] PRODUCT_ENTERPRISE_S_N = 0x0000007E,
        /// <summary>
        /// 0x7F and 0x80 are skipped, so numbering continues here at 0x81 (129).
        /// </summary>
        [DefaultValue("Windows 10 Enterprise 2015 LTSB Evaluation")] PRODUCT_ENTERPRISE_S_EVALUATION = 0x00000081,
        [DefaultValue("Windows 10 Enterprise 2015 LTSB N Evaluation")] PRODUCT_ENTERPRISE_S_N_EVALUATION = 0x00000082,
        [DefaultValue("Windows 10 IoT Core Commercial")] PRODUCT_IOTUAPCOMMERCIAL = 0x00000083,
        /// <summary>
        /// 0x84 (132) has no member, between 0x83 and this entry at 0x85.
        /// </summary>
        [DefaultValue("Windows 10 Mobile Enterprise")] PRODUCT_MOBILE_ENTERPRISE = 0x00000085,
        /// <summary>
        /// After 0x85 the next named code is 0x91 (145), so 0x86 through 0x90 all fall outside the
        /// enum.
        /// </summary>
        [DefaultValue("Server Datacenter, Semi-Annual Channel (core installation)")] PRODUCT_DATACENTER_A_SERVER_CORE = 0x00000091,
        /// <summary>
        /// 0x92 (146) is the largest non-negative member; the member after it is negative as an
        /// int, so ordering members by their int value puts it first, ahead of PRODUCT_UNDEFINED.
        /// </summary>
        [DefaultValue("Server Standard, Semi-Annual Channel (core installation)")] PRODUCT_STANDARD_A_SERVER_CORE = 0x00000092,        
        /// <summary>
        /// The OS reports 0xABCDABCD, the only value past int's range, so as an int it is the only
        /// negative member and can never clash with the zero-or-above product numbers.
        /// </summary>
        [DefaultValue("Нелицензионная")] PRODUCT_UNLICENSED = unchecked((int)0xABCDABCD)
    }
}
