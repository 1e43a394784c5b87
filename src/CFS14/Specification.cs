/*
 * Lists the specification choices as 16-bit codes exposed to COM. Each edition year takes five
 * consecutive values in the order USASD, USLRFD, MexASD, MexLRFD, CanLSD.
 */
using System;
using System.Runtime.InteropServices;

namespace LORVIVIO.CFS14
{

    /// <summary>
    /// The fixed GUID keeps the enum's COM identity the same across builds. The short base type
    /// makes values cross as 16-bit integers.
    /// </summary>
    [Guid("EC062BDD-238C-4FE4-86D3-7F506E771405")]
    [ComVisible(true)]
    public enum Specification : short
    {
        /// <summary>
        /// Numbering starts at 2, so default(Specification), which is 0, matches no named member.
        /// </summary>
        AISI2001USASD = 2,
        AISI2001USLRFD = 3,
        AISI2001MexASD = 4,
        AISI2001MexLRFD = 5,
        AISI2001CanLSD = 6,
        AISI2004USASD = 7,
        AISI2004USLRFD = 8,
        AISI2004MexASD = 9,
        AISI2004MexLRFD = 10,
        AISI2004CanLSD = 11,
        AISI2007USASD = 12,
        AISI2007USLRFD = 13,
        AISI2007MexASD = 14,
        AISI2007MexLRFD = 15,
        AISI2007CanLSD = 16,
        AISI2010USASD = 17,
        AISI2010USLRFD = 18,
        AISI2010MexASD = 19,
        AISI2010MexLRFD = 20,
        AISI2010CanLSD = 21,
        AISI2012USASD = 22,
        AISI2012USLRFD = 23,
        AISI2012MexASD = 24,
        AISI2012MexLRFD = 25,
        AISI2012CanLSD = 26,
        /// <summary>
        /// Each year's block begins five higher than the previous one: 2018 starts at 32, so 2022
        /// starts at 37.
        /// </summary>
        AISI2016USASD = 27,
        AISI2016USLRFD = 28,
        AISI2016MexASD = 29,
        AISI2016MexLRFD = 30,
        AISI2016CanLSD = 31,
        AISI2018USASD = 32,
        AISI2018USLRFD = 33,
        AISI2018MexASD = 34,
        AISI2018MexLRFD = 35,
        AISI2018CanLSD = 36,
        AISI2022USASD = 37,
        AISI2022USLRFD = 38,
        AISI2022MexASD = 39,
        AISI2022MexLRFD = 40,
        AISI2022CanLSD = 41,
    }

}
