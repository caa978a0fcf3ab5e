/*
 * Keeps fixed channel ID lists and joins them once, when the type is initialized, into three
 * public lists. Each public list is a status list followed by a measurement list, joined with
 * Concat and copied with ToList. Callers read only the public fields, and nothing touches the
 * private lists after that. Static initializers run top to bottom, so the private lists must stay
 * declared above the public fields that read them. If they were moved below, Concat would get null
 * and type initialization would fail.
 */
using System.Collections.Generic;
using System.Linq;

namespace ADMAnet;

public static class ChannelIDCollection
{
    /// <summary>
    /// Status and diagnostics
    /// </summary>
    private static readonly List<uint> legacyStatus = new List<uint>()
    {
        2100u, 2101u, 2102u, 2103u, 2104u, 2105u, 2600u, 2601u, 2602u, 2603u
    };
    /// <summary>
    /// Only AllMeasurementData uses this list. Every status ID here, as in legacyStatus, is below
    /// 3000, while every measurement ID is 3000 or above, so joining the two parts never creates
    /// duplicate IDs.
    /// </summary>
    private static readonly List<uint> detailedStatus = new List<uint>()
    {
        2000u, 2001u, 2002u, 2004u, 2005u, 2006u, 2007u, 2008u, 2009u, 2010u,
        2011u, 2012u, 2013u, 2014u, 2015u, 2016u, 2017u, 2018u, 2019u, 2020u,
        2021u, 2022u, 2023u, 2024u, 2027u, 2500u, 2501u, 2502u, 2503u, 2504u,
        2505u, 2506u, 2507u, 2509u, 2510u, 2511u, 2512u, 2514u, 2515u, 2516u,
        2517u, 2518u, 2520u, 2521u, 2522u, 2523u, 2524u, 2525u, 2526u, 2528u,
        2529u
    };

    /// <summary>
    /// Measurement Data
    /// </summary>
    private static readonly List<uint> legacyAllMeasurementChannelIDs = new List<uint>(){
            3000u, 3001u, 3002u, 3003u, 3004u, 3005u, 3006u, 3007u, 3008u, 3010u,
            3011u, 3012u, 3014u, 3015u, 3016u, 3018u, 3019u, 3020u, 3022u, 3023u,
            3024u, 3026u, 3027u, 3028u, 3030u, 3031u, 3032u, 3034u, 3035u, 3036u,
            3038u, 3039u, 3040u, 3042u, 3043u, 3044u, 3046u, 3047u, 3048u, 3050u,
            3051u, 3052u, 3054u, 3055u, 3056u, 3058u, 3059u, 3060u, 3062u, 3063u,
            3064u, 3066u, 3067u, 3068u, 3070u, 3071u, 3072u, 3074u, 3075u, 3076u,
            3078u, 3079u, 3080u, 3082u, 3083u, 3084u, 3086u, 3087u, 3090u, 3091u,
            3092u, 3093u, 3094u, 3095u, 3104u, 3105u, 3106u, 3107u, 3108u, 3109u,
            3110u, 3111u, 3112u, 3113u, 3114u, 3115u, 3116u, 3117u, 3118u, 3119u,
            3120u, 3121u, 3122u, 3123u, 3124u, 3125u, 3126u, 3127u, 3128u, 3129u,
            3130u, 3131u, 3132u, 3133u, 3134u, 3135u, 3136u, 3137u, 3138u, 3139u,
            3140u, 3141u, 3142u, 3143u, 3144u, 3145u, 3146u, 3147u, 3148u, 3149u,
            3150u, 3151u, 3152u, 3153u, 3154u, 3155u, 3156u, 3157u, 3159u, 3160u,
            3161u, 3162u, 3163u, 3164u, 3165u, 3166u, 3167u, 3168u, 3170u, 3171u,
            3172u, 3173u, 3174u, 3175u, 3177u, 3178u, 3180u, 3181u, 3183u, 3184u,
            3185u, 3186u, 3187u, 3188u, 3189u, 3190u, 3191u, 3192u, 3193u, 3194u,
            3195u, 3196u, 3197u, 3198u, 3199u, 3200u, 3201u, 3202u, 3203u, 3204u,
            3205u, 3206u, 3207u, 3208u, 3209u, 3210u, 3211u, 3212u, 3213u, 3214u,
            3215u, 3216u, 3217u, 3218u, 3219u, 3220u, 3221u, 3222u, 3223u, 3224u,
            3225u, 3226u, 3227u, 3228u, 3229u, 3230u, 3231u, 3232u, 3233u, 3234u,
            3235u, 3236u, 3237u, 3239u, 3240u, 3241u, 3243u, 3244u, 3245u, 3247u,
            3248u, 3249u, 3251u, 3252u, 3253u, 3255u, 3256u, 3257u, 3259u, 3260u,
            3261u, 3263u, 3264u, 3265u, 3267u, 3268u, 3269u, 3271u, 3272u, 3273u,
            3275u, 3276u, 3277u, 3279u, 3280u, 3281u, 3282u, 3283u, 3284u, 3286u,
            3287u, 3288u, 3289u, 3290u, 3291u, 3292u, 3294u, 3327u
        };
    /// <summary>
    /// Begins like legacyAllMeasurementChannelIDs but is not sorted: 3360, 3362, 3363, 3365 and
    /// 3361 sit between lower IDs. Concat and ToList keep this order, so readers of
    /// AllMeasurementData meet these IDs in those positions, not at the end.
    /// </summary>
    private static readonly List<uint> allMeasurementChannelIDs = new List<uint>(){
            3000u, 3001u, 3002u, 3003u, 3004u, 3005u, 3006u, 3007u, 3008u, 3010u,
            3011u, 3012u, 3014u, 3015u, 3016u, 3018u, 3019u, 3020u, 3022u, 3023u,
            3024u, 3026u, 3027u, 3028u, 3030u, 3031u, 3032u, 3034u, 3035u, 3036u,
            3038u, 3039u, 3040u, 3042u, 3043u, 3044u, 3046u, 3047u, 3048u, 3050u,
            3051u, 3052u, 3054u, 3055u, 3056u, 3058u, 3059u, 3060u, 3062u, 3063u,
            3064u, 3066u, 3067u, 3068u, 3070u, 3071u, 3072u, 3074u, 3075u, 3076u,
            3078u, 3079u, 3080u, 3082u, 3083u, 3084u, 3086u, 3087u, 3090u, 3091u,
            3092u, 3093u, 3094u, 3095u, 3104u, 3105u, 3106u, 3107u, 3108u, 3109u,
            3110u, 3111u, 3112u, 3113u, 3114u, 3115u, 3116u, 3117u, 3118u, 3119u,
            3120u, 3121u, 3122u, 3123u, 3124u, 3125u, 3126u, 3127u, 3128u, 3129u,
            3130u, 3131u, 3132u, 3133u, 3134u, 3135u, 3136u, 3137u, 3138u, 3139u,
            3140u, 3141u, 3142u, 3143u, 3144u, 3145u, 3146u, 3147u, 3148u, 3149u,
            3150u, 3151u, 3152u, 3153u, 3154u, 3155u, 3156u, 3157u, 3159u, 3160u,
            3161u, 3162u, 3163u, 3164u, 3165u, 3360u, 3362u, 3363u, 3166u, 3167u,
            3168u, 3365u, 3170u, 3171u, 3172u, 3173u, 3174u, 3175u, 3177u, 3178u,
            3180u, 3181u, 3183u, 3184u, 3185u, 3361u, 3186u, 3187u, 3188u, 3189u,
            3190u, 3191u, 3192u, 3193u, 3194u, 3195u, 3196u, 3197u, 3198u, 3199u,
            3200u, 3201u, 3202u, 3203u, 3204u, 3205u, 3206u, 3207u, 3208u, 3209u,
            3210u, 3211u, 3212u, 3213u, 3214u, 3215u, 3216u, 3217u, 3218u, 3219u,
            3220u, 3221u, 3222u, 3223u, 3224u, 3225u, 3226u, 3227u, 3228u, 3229u,
            3230u, 3231u, 3232u, 3233u, 3234u, 3235u, 3236u, 3237u, 3239u, 3240u,
            3241u, 3243u, 3244u, 3245u, 3247u, 3248u, 3249u, 3251u, 3252u, 3253u,
            3255u, 3256u, 3257u, 3259u, 3260u, 3261u, 3263u, 3264u, 3265u, 3267u,
            3268u, 3269u, 3271u, 3272u, 3273u, 3275u, 3276u, 3277u, 3279u, 3280u,
            3281u, 3282u, 3283u, 3284u, 3286u, 3287u, 3288u, 3289u, 3290u, 3291u,
            3292u, 3294u, 3295u, 3296u, 3297u, 3299u, 3300u, 3302u, 3304u, 3305u,
            3306u, 3310u, 3311u, 3312u, 3315u, 3316u, 3317u, 3326u, 3327u, 3328u,
            3329u, 3330u, 3331u, 3332u, 3333u, 3334u, 3335u, 3336u, 3339u, 3340u,
            3341u, 3342u, 3343u, 3346u, 3347u, 3348u, 3349u, 3350u, 3351u, 3352u,
            3353u, 3354u, 3355u, 3356u, 3357u, 3358u, 3359u
        };
    /// <summary>
    /// This list is not sorted either; for example, 3000, 3002 and 3004 come before 3001.
    /// LegacycyADMAPPMeasurementData gets its IDs in exactly this order.
    /// </summary>
    private static readonly List<uint> admaPPMeasurementChannelIDs = new List<uint>(){
            3000u, 3002u, 3004u, 3001u, 3003u, 3005u, 3143u, 3144u, 3147u, 3148u,
            3149u, 3151u, 3152u, 3153u, 3154u, 3155u, 3156u, 3157u, 3159u, 3160u,
            3162u, 3164u, 3166u, 3170u, 3171u, 3172u, 3173u, 3174u, 3186u, 3196u,
            3197u, 3086u, 3087u, 3090u, 3091u, 3092u, 3093u, 3094u, 3095u, 3177u,
            3178u, 3180u, 3181u, 3185u, 3161u
        };
    /// <summary>
    /// Concat puts the ten legacyStatus IDs first and the measurement IDs after them, and ToList
    /// copies both into a new list. readonly only stops the field being reassigned: a caller can
    /// still add or remove entries, and every other user of the field then sees that change.
    /// </summary>
    public static readonly List<uint> LegacyMeasurementData =
        legacyStatus.Concat(legacyAllMeasurementChannelIDs)
        .ToList();

    /// <summary>
    /// Built the same way, but with detailedStatus first. Because ToList made a copy, changing this
    /// list never alters the private lists it came from.
    /// </summary>
    public static readonly List<uint> AllMeasurementData =
        detailedStatus.Concat(allMeasurementChannelIDs)
        .ToList();

    /// <summary>
    /// Uses legacyStatus rather than detailedStatus, so its status part matches
    /// LegacyMeasurementData while its measurement part is the shorter list above.
    /// </summary>
    public static readonly List<uint> LegacycyADMAPPMeasurementData =
        legacyStatus.Concat(admaPPMeasurementChannelIDs)
        .ToList();
}
