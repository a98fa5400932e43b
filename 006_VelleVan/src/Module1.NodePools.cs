/*
 * Provides native memory helpers and module lifecycle hooks for Module1. Each Grow*Pool method
 * allocates one raw block with malloc, stores the current list head in the block's first 8 bytes
 * and makes the block the new head, so a pool is a singly linked stack of blocks. The matching
 * Free*Chain method walks that stack from the head and frees each block. Create*FromSource methods
 * pair a producing call with an initializing call and delete the produced object if initialization
 * throws, while PassThrough methods hand back their first argument. The remaining methods run
 * module load, unload and process-exit steps that share static flags and counters, which
 * OnProcessExit and the Reset methods set back.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns d unchanged and never reads rList, so a null d yields null and no memory is touched;
    /// every PassThrough method below, including PassThroughApe, has this same shape for its own
    /// pointer type.
    /// </summary>
    internal static NativeRivet *PassThroughApc(NativeRivet *d, NativeRivet *rList)
    {
        return d;
    }
    
    /// <summary>
    /// No allocation or copy happens: the caller gets back the exact address it passed as d, and
    /// rList is never dereferenced.
    /// </summary>
    internal static NativeLayoutRecord067 *PassThroughApg(NativeLayoutRecord067 *d, NativeLayoutRecord067 *rList)
    {
        return d;
    }
    
    internal static NativeWasher *PassThroughApi(NativeWasher *d, NativeWasher *rList)
    {
        return d;
    }
    
    internal static ApmNode *PassThroughApm(ApmNode *d, ApmNode *rList)
    {
        return d;
    }
    
    internal static ApnNode *PassThroughApn(ApnNode *d, ApnNode *rList)
    {
        return d;
    }
    
    internal static ApoNode *PassThroughApo(ApoNode *d, ApoNode *rList)
    {
        return d;
    }
    
    internal static AppNode *PassThroughApp(AppNode *d, AppNode *rList)
    {
        return d;
    }
    
    internal static ApqNode *PassThroughApq(ApqNode *d, ApqNode *rList)
    {
        return d;
    }
    
    internal static ApsNode *PassThroughAps(ApsNode *d, ApsNode *rList)
    {
        return d;
    }

    internal static ApvNode *PassThroughApv(ApvNode *d, ApvNode *rList)
    {
        return d;
    }

    /// <summary>
    /// Frees every block of a list built by GrowHnPool, walking from the most recently grown block
    /// back to the oldest; only the raw blocks are released and no per-element cleanup runs.
    /// </summary>
    internal static void FreeHnChain(HnNode *d)
    {
        HnNode *p = d;
        // A null head means the pool never grew, so there is nothing to release and the loop must
        // not start.
        if (d == null)
        {
            return;
        }
        do
        {
            // The link is read from the block's first 8 bytes before that block is freed, since
            // reading it afterwards would touch released memory.
            p = *(HnNode **)p;
            Module1.free((void *)d);
            // For a chain A -> B -> null, A is freed with p = B, then B is freed with p = null,
            // which ends the loop after exactly two frees.
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBbwPool with the same read-before-free walk; d is passed by value, so the
    /// caller's head variable still holds the old address and must not be freed again.
    /// </summary>
    internal static void FreeBbwChain(BbwNode *d)
    {
        BbwNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BbwNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Releases GrowBbxPool blocks; no element count is needed because free takes only the block
    /// pointer, whatever size was passed to malloc.
    /// </summary>
    internal static void FreeBbxChain(BbxNode *d)
    {
        BbxNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BbxNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Releases GrowBbyPool blocks; each iteration costs one link read and one free, so a pool
    /// grown five times ends after five frees.
    /// </summary>
    internal static void FreeBbyChain(BbyNode *d)
    {
        BbyNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BbyNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBbzPool, keeping the null check and read-before-free order of
    /// FreeHnChain.
    /// </summary>
    internal static void FreeBbzChain(BbzNode *d)
    {
        BbzNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BbzNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcaPool; the loop stops at the first block whose stored link is null,
    /// which is the oldest block.
    /// </summary>
    internal static void FreeBcaChain(BcaNode *d)
    {
        BcaNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcaNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcbPool; blocks are freed newest first because GrowBcbPool pushes each
    /// new block at the head.
    /// </summary>
    internal static void FreeBcbChain(BcbNode *d)
    {
        BcbNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcbNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBccPool, using the same walk from head to the null-linked oldest block.
    /// </summary>
    internal static void FreeBccChain(BccNode *d)
    {
        BccNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BccNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcdPool; a single-block pool frees that block once and exits because its
    /// link is null.
    /// </summary>
    internal static void FreeBcdChain(BcdNode *d)
    {
        BcdNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcdNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBcePool, with the same null guard and link-first order.
    /// </summary>
    internal static void FreeBceChain(BceNode *d)
    {
        BceNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BceNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBcfPool, freeing each block exactly once.
    /// </summary>
    internal static void FreeBcfChain(BcfNode *d)
    {
        BcfNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcfNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Produces an entry from d with kju and, when one comes back, passes it to ken; a null result
    /// skips ken and is returned as null.
    /// </summary>
    internal static AiaEntry *CreateAiaFromSource(NativeBlock72Slot63 *d)
    {
        AiaEntry *result = Module1.kju(d);
        AiaEntry *ptr = result;
        try
        {
            if (result != null)
            {
                // If ken throws, the entry is released with delete and the exception is rethrown,
                // so callers never receive an entry whose initialization failed and never need to
                // free one themselves.
                Module1.ken(result);
            }
        }
        catch
        {
            // ptr and result hold the same address here; both are handed to this two-argument
            // delete.
            Module1.delete((void *)ptr, (void *)result);
            throw;
        }
        return result;
    }
    
    /// <summary>
    /// Counterpart of GrowBcgPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcgChain(BcgNode *d)
    {
        BcgNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcgNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBchPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBchChain(BchNode *d)
    {
        BchNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BchNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBciPool; the null guard matters because the do-while body would otherwise
    /// dereference a null head.
    /// </summary>
    internal static void FreeBciChain(BciNode *d)
    {
        BciNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BciNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcjPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcjChain(BcjNode *d)
    {
        BcjNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcjNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBckPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBckChain(BckNode *d)
    {
        BckNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BckNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBclPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBclChain(BclNode *d)
    {
        BclNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BclNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Same produce-then-initialize shape as CreateAiaFromSource, using kke and keo for AuuSource
    /// input, with delete and rethrow if keo fails.
    /// </summary>
    internal static AjeEntry *CreateAjeFromSource(AuuSource *d)
    {
        AjeEntry *result = Module1.kke(d);
        AjeEntry *ptr = result;
        try
        {
            if (result != null)
            {
                Module1.keo(result);
            }
        }
        catch
        {
            Module1.delete((void *)ptr, (void *)result);
            throw;
        }
        return result;
    }
    
    /// <summary>
    /// Same shape for AvaSource input through kkh and kep; a null from kkh is returned without
    /// calling kep.
    /// </summary>
    internal static AjnEntry *CreateAjnFromSource(AvaSource *d)
    {
        AjnEntry *result = Module1.kkh(d);
        AjnEntry *ptr = result;
        try
        {
            if (result != null)
            {
                Module1.kep(result);
            }
        }
        catch
        {
            Module1.delete((void *)ptr, (void *)result);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Counterpart of GrowBcmPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcmChain(BcmNode *d)
    {
        BcmNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcmNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Same shape for AwaSource input through kku and keq, deleting the entry if keq throws.
    /// </summary>
    internal static AlaEntry *CreateAlaFromSource(AwaSource *d)
    {
        AlaEntry *result = Module1.kku(d);
        AlaEntry *ptr = result;
        try
        {
            if (result != null)
            {
                Module1.keq(result);
            }
        }
        catch
        {
            Module1.delete((void *)ptr, (void *)result);
            throw;
        }
        return result;
    }
    
    /// <summary>
    /// Counterpart of GrowBcnPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcnChain(BcnNode *d)
    {
        BcnNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcnNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcoPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcoChain(BcoNode *d)
    {
        BcoNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcoNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcpPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcpChain(BcpNode *d)
    {
        BcpNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcpNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBcqPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcqChain(BcqNode *d)
    {
        BcqNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcqNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcrPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcrChain(BcrNode *d)
    {
        BcrNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcrNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }

    /// <summary>
    /// Counterpart of GrowBcsPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBcsChain(BcsNode *d)
    {
        BcsNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BcsNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Counterpart of GrowBctPool, using the same link-then-free walk.
    /// </summary>
    internal static void FreeBctChain(BctNode *d)
    {
        BctNode *p = d;
        if (d == null)
        {
            return;
        }
        do
        {
            p = *(BctNode **)p;
            Module1.free((void *)d);
            d = p;
        }
        while (p != null);
    }
    
    /// <summary>
    /// Reinterprets the admin record as an SiSToolAidItemInfo pointer and hands it to hxl; a C#
    /// pointer cast does no layout check, so the admin record has to begin with the item-info
    /// layout.
    /// </summary>
    internal static void ReleaseAdminItemInfo(SiSToolAidAdminItemInfo *d)
    {
        Module1.hxl((SiSToolAidItemInfo *)d);
    }

    /// <summary>
    /// Pushes one new block for uiElementCount Hn elements onto the list at *rpHead; a block is 8
    /// bytes of link plus 96 bytes per element, and FreeHnChain later releases the whole list.
    /// </summary>
    internal static void GrowHnPool(HnNode **rpHead, uint uiElementCount)
    {
        // Counts above this threshold first go through a loop that pushes num fixed-size blocks
        // and advances uiElementCount by a fixed step in wrapping 32-bit arithmetic, before the
        // ordinary branch below runs.
        if (uiElementCount > 2863311530U)
        {
            uint num = (2863311529U - uiElementCount) / 1431655766U + 1U;
            do
            {
                HnNode *hnNode = (HnNode *)Module1.malloc(18446744073709551560UL);
                *(HnNode **)hnNode = *rpHead;
                *rpHead = hnNode;
                uiElementCount += 1431655766U;
                num--;
            }
            while (num != 0U);
        }
        // A zero count allocates nothing and leaves *rpHead unchanged.
        if (uiElementCount > 0U)
        {
            // The multiply is done in 64-bit ulong arithmetic, so 3 elements take 3 * 96 + 8 = 296
            // bytes, the extra 8 holding the link.
            HnNode* hnNode = (HnNode *)Module1.malloc(uiElementCount * 96UL + 8UL);
            *(HnNode **)hnNode = *rpHead;
            *rpHead = hnNode;
        }
    }
    
    /// <summary>
    /// Same scheme with 216-byte elements, so growing by 2 allocates 2 * 216 + 8 = 440 bytes;
    /// growing by 2 and then 3 leaves head -&gt; 3-element block -&gt; 2-element block -&gt;
    /// previous head.
    /// </summary>
    internal static void GrowBbwPool(BbwNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 3658675844U)
        {
            uint num = (3658675843U - uiElementCount) / 636291452U + 1U;
            do
            {
                BbwNode *bbwNode = (BbwNode *)Module1.malloc(18446744073709551464UL);
                *(BbwNode **)bbwNode = *rpHead;
                *rpHead = bbwNode;
                uiElementCount += 636291452U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BbwNode* bbwNode = (BbwNode *)Module1.malloc(uiElementCount * 216UL + 8UL);
            *(BbwNode **)bbwNode = *rpHead;
            *rpHead = bbwNode;
        }
    }
    
    /// <summary>
    /// Same scheme with 264-byte elements: 4 elements take 4 * 264 + 8 = 1064 bytes.
    /// </summary>
    internal static void GrowBbxPool(BbxNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2212558910U)
        {
            uint num = (2212558909U - uiElementCount) / 2082408386U + 1U;
            do
            {
                BbxNode *bbxNode = (BbxNode *)Module1.malloc(18446744073709551608UL);
                *(BbxNode **)bbxNode = *rpHead;
                *rpHead = bbxNode;
                uiElementCount += 2082408386U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BbxNode* bbxNode = (BbxNode *)Module1.malloc(uiElementCount * 264UL + 8UL);
            *(BbxNode **)bbxNode = *rpHead;
            *rpHead = bbxNode;
        }
    }

    /// <summary>
    /// Same scheme with 304-byte elements: 1 element takes 304 + 8 = 312 bytes.
    /// </summary>
    internal static void GrowBbyPool(BbyNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 3842865475U)
        {
            uint num = (3842865474U - uiElementCount) / 452101821U + 1U;
            do
            {
                BbyNode *bbyNode = (BbyNode *)Module1.malloc(18446744073709551512UL);
                *(BbyNode **)bbyNode = *rpHead;
                *rpHead = bbyNode;
                uiElementCount += 452101821U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BbyNode* bbyNode = (BbyNode *)Module1.malloc(uiElementCount * 304UL + 8UL);
            *(BbyNode **)bbyNode = *rpHead;
            *rpHead = bbyNode;
        }
    }

    /// <summary>
    /// Same scheme with 88-byte elements: 10 elements take 10 * 88 + 8 = 888 bytes.
    /// </summary>
    internal static void GrowBbzPool(BbzNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2342709434U)
        {
            uint num = (2342709433U - uiElementCount) / 1952257862U + 1U;
            do
            {
                BbzNode *bbzNode = (BbzNode *)Module1.malloc(18446744073709551608UL);
                *(BbzNode **)bbzNode = *rpHead;
                *rpHead = bbzNode;
                uiElementCount += 1952257862U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BbzNode* bbzNode = (BbzNode *)Module1.malloc(uiElementCount * 88UL + 8UL);
            *(BbzNode **)bbzNode = *rpHead;
            *rpHead = bbzNode;
        }
    }
    
    /// <summary>
    /// Unlike the other Grow methods this one has no oversized-count branch; with 128-byte
    /// elements, 5 elements take 5 * 128 + 8 = 648 bytes.
    /// </summary>
    internal static void GrowBcaPool(BcaNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 0U)
        {
            BcaNode* bcaNode = (BcaNode *)Module1.malloc(uiElementCount * 128UL + 8UL);
            *(BcaNode **)bcaNode = *rpHead;
            *rpHead = bcaNode;
        }
    }

    /// <summary>
    /// Same scheme with 224-byte elements, linked through the block's first 8 bytes.
    /// </summary>
    internal static void GrowBccPool(BccNode **rpHead, uint uiElementCount)
    {
        // Here num comes from subtracting past the threshold: a count of 613566757 gives num = 0 /
        // 613566756 + 1 = 1 pass, the wrapping add then leaves uiElementCount at 1, and the final
        // branch allocates 1 * 224 + 8 = 232 bytes.
        if (uiElementCount > 613566756U)
        {
            uint num = (uiElementCount - 613566757U) / 613566756U + 1U;
            do
            {
                BccNode *bccNode = (BccNode *)Module1.malloc(18446744073709551496UL);
                *(BccNode **)bccNode = *rpHead;
                *rpHead = bccNode;
                uiElementCount += 3681400540U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BccNode* bccNode = (BccNode *)Module1.malloc(uiElementCount * 224UL + 8UL);
            *(BccNode **)bccNode = *rpHead;
            *rpHead = bccNode;
        }
    }
    
    /// <summary>
    /// Same scheme with 200-byte elements: 2 elements take 2 * 200 + 8 = 408 bytes.
    /// </summary>
    internal static void GrowBcdPool(BcdNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2061584302U)
        {
            uint num = (uiElementCount - 2061584303U) / 2061584302U + 1U;
            do
            {
                BcdNode *bcdNode = (BcdNode *)Module1.malloc(18446744073709551608UL);
                *(BcdNode **)bcdNode = *rpHead;
                *rpHead = bcdNode;
                uiElementCount += 2233382994U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcdNode* bcdNode = (BcdNode *)Module1.malloc(uiElementCount * 200UL + 8UL);
            *(BcdNode **)bcdNode = *rpHead;
            *rpHead = bcdNode;
        }
    }

    /// <summary>
    /// Same scheme with 272-byte elements: 3 elements take 3 * 272 + 8 = 824 bytes.
    /// </summary>
    internal static void GrowBcePool(BceNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 4042322160U)
        {
            uint num = (4042322159U - uiElementCount) / 252645136U + 1U;
            do
            {
                BceNode *bceNode = (BceNode *)Module1.malloc(18446744073709551368UL);
                *(BceNode **)bceNode = *rpHead;
                *rpHead = bceNode;
                uiElementCount += 252645136U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BceNode* bceNode = (BceNode *)Module1.malloc(uiElementCount * 272UL + 8UL);
            *(BceNode **)bceNode = *rpHead;
            *rpHead = bceNode;
        }
    }

    /// <summary>
    /// Same scheme with 280-byte elements: 2 elements take 2 * 280 + 8 = 568 bytes.
    /// </summary>
    internal static void GrowBcfPool(BcfNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 3926827242U)
        {
            uint num = (3926827241U - uiElementCount) / 368140054U + 1U;
            do
            {
                BcfNode *bcfNode = (BcfNode *)Module1.malloc(18446744073709551608UL);
                *(BcfNode **)bcfNode = *rpHead;
                *rpHead = bcfNode;
                uiElementCount += 368140054U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcfNode* bcfNode = (BcfNode *)Module1.malloc(uiElementCount * 280UL + 8UL);
            *(BcfNode **)bcfNode = *rpHead;
            *rpHead = bcfNode;
        }
    }

    /// <summary>
    /// Same scheme with 232-byte elements: 4 elements take 4 * 232 + 8 = 936 bytes.
    /// </summary>
    internal static void GrowBcgPool(BcgNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 296204641U)
        {
            uint num = (uiElementCount - 296204642U) / 296204641U + 1U;
            do
            {
                BcgNode *bcgNode = (BcgNode *)Module1.malloc(18446744073709551600UL);
                *(BcgNode **)bcgNode = *rpHead;
                *rpHead = bcgNode;
                uiElementCount += 3998762655U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcgNode* bcgNode = (BcgNode *)Module1.malloc(uiElementCount * 232UL + 8UL);
            *(BcgNode **)bcgNode = *rpHead;
            *rpHead = bcgNode;
        }
    }

    /// <summary>
    /// Same scheme with 160-byte elements: 6 elements take 6 * 160 + 8 = 968 bytes.
    /// </summary>
    internal static void GrowBchPool(BchNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2576980377U)
        {
            uint num = (2576980376U - uiElementCount) / 1717986919U + 1U;
            do
            {
                BchNode *bchNode = (BchNode *)Module1.malloc(18446744073709551528UL);
                *(BchNode **)bchNode = *rpHead;
                *rpHead = bchNode;
                uiElementCount += 1717986919U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BchNode* bchNode = (BchNode *)Module1.malloc(uiElementCount * 160UL + 8UL);
            *(BchNode **)bchNode = *rpHead;
            *rpHead = bchNode;
        }
    }
    
    /// <summary>
    /// Same scheme with 192-byte elements: 2 elements take 2 * 192 + 8 = 392 bytes.
    /// </summary>
    internal static void GrowBciPool(BciNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 1431655765U)
        {
            uint num = (uiElementCount - 1431655766U) / 1431655765U + 1U;
            do
            {
                BciNode *bciNode = (BciNode *)Module1.malloc(18446744073709551560UL);
                *(BciNode **)bciNode = *rpHead;
                *rpHead = bciNode;
                uiElementCount += 2863311531U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BciNode* bciNode = (BciNode *)Module1.malloc(uiElementCount * 192UL + 8UL);
            *(BciNode **)bciNode = *rpHead;
            *rpHead = bciNode;
        }
    }

    /// <summary>
    /// Same scheme with 240-byte elements: 3 elements take 3 * 240 + 8 = 728 bytes.
    /// </summary>
    internal static void GrowBcjPool(BcjNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 286331153U)
        {
            uint num = (uiElementCount - 286331154U) / 286331153U + 1U;
            do
            {
                BcjNode *bcjNode = (BcjNode *)Module1.malloc(18446744073709551608UL);
                *(BcjNode **)bcjNode = *rpHead;
                *rpHead = bcjNode;
                uiElementCount += 4008636143U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcjNode* bcjNode = (BcjNode *)Module1.malloc(uiElementCount * 240UL + 8UL);
            *(BcjNode **)bcjNode = *rpHead;
            *rpHead = bcjNode;
        }
    }

    /// <summary>
    /// Same scheme with 184-byte elements: 5 elements take 5 * 184 + 8 = 928 bytes.
    /// </summary>
    internal static void GrowBckPool(BckNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2427590210U)
        {
            uint num = (2427590209U - uiElementCount) / 1867377086U + 1U;
            do
            {
                BckNode *bckNode = (BckNode *)Module1.malloc(18446744073709551480UL);
                *(BckNode **)bckNode = *rpHead;
                *rpHead = bckNode;
                uiElementCount += 1867377086U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BckNode* bckNode = (BckNode *)Module1.malloc(uiElementCount * 184UL + 8UL);
            *(BckNode **)bckNode = *rpHead;
            *rpHead = bckNode;
        }
    }

    /// <summary>
    /// Same scheme with 176-byte elements: 2 elements take 2 * 176 + 8 = 360 bytes.
    /// </summary>
    internal static void GrowBclPool(BclNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 1171354717U)
        {
            uint num = (uiElementCount - 1171354718U) / 1171354717U + 1U;
            do
            {
                BclNode *ptr = (BclNode *)Module1.malloc(18446744073709551608UL);
                *(BclNode **)ptr = *rpHead;
                *rpHead = ptr;
                uiElementCount += 3123612579U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BclNode* ptr = (BclNode *)Module1.malloc(uiElementCount * 176UL + 8UL);
            *(BclNode **)ptr = *rpHead;
            *rpHead = ptr;
        }
    }

    /// <summary>
    /// Same scheme with 336-byte elements: 3 elements take 3 * 336 + 8 = 1016 bytes.
    /// </summary>
    internal static void GrowBcmPool(BcmNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 3272356035U)
        {
            uint num = (3272356034U - uiElementCount) / 1022611261U + 1U;
            do
            {
                BcmNode *bcmNode = (BcmNode *)Module1.malloc(18446744073709551608UL);
                *(BcmNode **)bcmNode = *rpHead;
                *rpHead = bcmNode;
                uiElementCount += 1022611261U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcmNode* bcmNode = (BcmNode *)Module1.malloc(uiElementCount * 336UL + 8UL);
            *(BcmNode **)bcmNode = *rpHead;
            *rpHead = bcmNode;
        }
    }

    /// <summary>
    /// Same scheme with 408-byte elements: 2 elements take 2 * 408 + 8 = 824 bytes.
    /// </summary>
    internal static void GrowBcnPool(BcnNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2694881440U)
        {
            uint num = (2694881439U - uiElementCount) / 1600085856U + 1U;
            do
            {
                BcnNode *bcnNode = (BcnNode *)Module1.malloc(18446744073709551368UL);
                *(BcnNode **)bcnNode = *rpHead;
                *rpHead = bcnNode;
                uiElementCount += 1600085856U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcnNode* bcnNode = (BcnNode *)Module1.malloc(uiElementCount * 408UL + 8UL);
            *(BcnNode **)bcnNode = *rpHead;
            *rpHead = bcnNode;
        }
    }

    /// <summary>
    /// Same scheme with 536-byte elements: 1 element takes 536 + 8 = 544 bytes.
    /// </summary>
    internal static void GrowBcoPool(BcoNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2948783516U)
        {
            uint num = (2948783515U - uiElementCount) / 1346183780U + 1U;
            do
            {
                BcoNode *bcoNode = (BcoNode *)Module1.malloc(18446744073709551272UL);
                *(BcoNode **)bcoNode = *rpHead;
                *rpHead = bcoNode;
                uiElementCount += 1346183780U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcoNode* bcoNode = (BcoNode *)Module1.malloc(uiElementCount * 536UL + 8UL);
            *(BcoNode **)bcoNode = *rpHead;
            *rpHead = bcoNode;
        }
    }
    
    /// <summary>
    /// Same scheme with 208-byte elements: 4 elements take 4 * 208 + 8 = 840 bytes.
    /// </summary>
    internal static void GrowBcpPool(BcpNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 991146299U)
        {
            uint num = (uiElementCount - 991146300U) / 991146299U + 1U;
            do
            {
                BcpNode *ptr = (BcpNode *)Module1.malloc(18446744073709551608UL);
                *(BcpNode **)ptr = *rpHead;
                *rpHead = ptr;
                uiElementCount += 3303820997U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcpNode* ptr = (BcpNode *)Module1.malloc(uiElementCount * 208UL + 8UL);
            *(BcpNode **)ptr = *rpHead;
            *rpHead = ptr;
        }
    }

    /// <summary>
    /// Same scheme with 296-byte elements: 2 elements take 2 * 296 + 8 = 600 bytes.
    /// </summary>
    internal static void GrowBcqPool(BcqNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2785924732U)
        {
            uint num = (2785924731U - uiElementCount) / 1509042564U + 1U;
            do
            {
                BcqNode *bcqNode = (BcqNode *)Module1.malloc(18446744073709551464UL);
                *(BcqNode **)bcqNode = *rpHead;
                *rpHead = bcqNode;
                uiElementCount += 1509042564U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcqNode* bcqNode = (BcqNode *)Module1.malloc(uiElementCount * 296UL + 8UL);
            *(BcqNode **)bcqNode = *rpHead;
            *rpHead = bcqNode;
        }
    }

    /// <summary>
    /// Same scheme with the largest element size here, 1408 bytes: 2 elements take 2 * 1408 + 8 =
    /// 2824 bytes.
    /// </summary>
    internal static void GrowBcrPool(BcrNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 3904515723U)
        {
            uint num = (3904515722U - uiElementCount) / 390451573U + 1U;
            do
            {
                BcrNode *bcrNode = (BcrNode *)Module1.malloc(18446744073709550728UL);
                *(BcrNode **)bcrNode = *rpHead;
                *rpHead = bcrNode;
                uiElementCount += 390451573U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcrNode* bcrNode = (BcrNode *)Module1.malloc(uiElementCount * 1408UL + 8UL);
            *(BcrNode **)bcrNode = *rpHead;
            *rpHead = bcrNode;
        }
    }

    /// <summary>
    /// Same scheme with 344-byte elements: 3 elements take 3 * 344 + 8 = 1040 bytes.
    /// </summary>
    internal static void GrowBcsPool(BcsNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 199765920U)
        {
            uint num = (uiElementCount - 199765921U) / 199765920U + 1U;
            do
            {
                BcsNode *ptr = (BcsNode *)Module1.malloc(18446744073709551368UL);
                *(BcsNode **)ptr = *rpHead;
                *rpHead = ptr;
                uiElementCount += 4095201376U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcsNode* ptr = (BcsNode *)Module1.malloc(uiElementCount * 344UL + 8UL);
            *(BcsNode **)ptr = *rpHead;
            *rpHead = ptr;
        }
    }
    
    /// <summary>
    /// Same scheme with 480-byte elements: 2 elements take 2 * 480 + 8 = 968 bytes.
    /// </summary>
    internal static void GrowBctPool(BctNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 2290649224U)
        {
            uint num = (2290649223U - uiElementCount) / 2004318072U + 1U;
            do
            {
                BctNode *ptr = (BctNode *)Module1.malloc(18446744073709551368UL);
                *(BctNode **)ptr = *rpHead;
                *rpHead = ptr;
                uiElementCount += 2004318072U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BctNode* ptr = (BctNode *)Module1.malloc(uiElementCount * 480UL + 8UL);
            *(BctNode **)ptr = *rpHead;
            *rpHead = ptr;
        }
    }

    internal static NativeLayoutRecord069 *PassThroughApe(NativeLayoutRecord069 *d, NativeLayoutRecord069 *rList)
    {
        return d;
    }

    /// <summary>
    /// Same scheme with 576-byte elements: 2 elements take 2 * 576 + 8 = 1160 bytes; FreeBcbChain
    /// releases these blocks.
    /// </summary>
    internal static void GrowBcbPool(BcbNode **rpHead, uint uiElementCount)
    {
        if (uiElementCount > 1908874353U)
        {
            uint num = (uiElementCount - 1908874354U) / 1908874353U + 1U;
            do
            {
                BcbNode *bcbNode = (BcbNode *)Module1.malloc(18446744073709551176UL);
                *(BcbNode **)bcbNode = *rpHead;
                *rpHead = bcbNode;
                uiElementCount += 2386092943U;
                num--;
            }
            while (num != 0U);
        }
        if (uiElementCount > 0U)
        {
            BcbNode* bcbNode = (BcbNode *)Module1.malloc(uiElementCount * 576UL + 8UL);
            *(BcbNode **)bcbNode = *rpHead;
            *rpHead = bcbNode;
        }
    }

    /// <summary>
    /// Passes the address of kuz to _atexit_m, which takes a function pointer; nothing else is
    /// registered here.
    /// </summary>
    internal static void RegisterExitCallback()
    {
        Module1._atexit_m(&Module1.kuz);
    }
    
    /// <summary>
    /// Message 132 is WM_NCHITTEST, which this handler answers with 0 (HTNOWHERE) without calling
    /// DefWindowProcW; every other message goes to default processing with its wParam and lParam
    /// unchanged.
    /// </summary>
    internal static long MsgSiCAPID3DImageSceneWindow(HWND__ *hWnd, uint msg, ulong wParam, long lParam)
    {
        if (msg == 132U)
        {
            return 0;
        }
        return Module1.DefWindowProcW(hWnd, msg, wParam, lParam);
    }
    /// <summary>
    /// Forwards p to the one-argument delete; unlike the Free*Chain methods it does not follow any
    /// links.
    /// </summary>
    internal static void FreeMemory(void *p)
    {
        Module1.delete(p);
    }
    internal static void ReleaseThumbnailResponse(SiSThumbnailResponseInfo *d)
    {
        // Restoration updates go through the same release path, so both record types must share
        // the layout that DestroyAtlString expects.
        Module1.DestroyAtlString((ATL.AtlCaseRef *)d);
    }
    
    /// <summary>
    /// Uses the same DestroyAtlString call as ReleaseThumbnailResponse; the pointer cast
    /// reinterprets the address without any type check.
    /// </summary>
    internal static void ReleaseRestorationUpdate(SiSRestorationCreatedUpdateInfo *d)
    {
        Module1.DestroyAtlString((ATL.AtlCaseRef *)d);
    }
    
    /// <summary>
    /// Returns false only when __native_dllmain_reason is 0 or 1; uint.MaxValue and every other
    /// value give true.
    /// </summary>
    internal static bool IsNativeDllMainPending()
    {
        return Module1.__native_dllmain_reason == uint.MaxValue || (Module1.__native_dllmain_reason != 1U && Module1.__native_dllmain_reason != 0U);
    }
    
    /// <summary>
    /// Always throws, so code after a call to it never runs; the message, the primary exception and
    /// the later exception all go into one ModuleLoadExceptionHandlerException.
    /// </summary>
    internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both overloads throw a ModuleLoadException and never return; this one carries only the
    /// message, the next also wraps innerException.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }
    
    /// <summary>
    /// Adds handler through ModuleUninitializer._ModuleUninitializer; RegisterUnloadEvents uses it
    /// to attach OnUnloadEvent.
    /// </summary>
    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Ignores cookie and always returns 0; GC.KeepAlive takes an object, so the int constant is
    /// boxed for the call.
    /// </summary>
    [SecuritySafeCritical]
    internal static int KeepCookieAlive(void *cookie)
    {
        GC.KeepAlive(2147483647);
        return 0;
    }
    
    /// <summary>
    /// True when lmu() holds and gsf is clear, or when lmv() holds, gsi is clear and the native
    /// startup state is 0; lmv() is not called when the first pair already yields true, and
    /// OnProcessExit clears gsf and gsi.
    /// </summary>
    [SecuritySafeCritical]
    internal static bool ShouldRunNativeStartup()
    {
        return (Module1.lmu() && !Module1.gsf) || (Module1.lmv() && !Module1.gsi && Module1.__native_startup_state == 0);
    }
    
    /// <summary>
    /// Reads gsh without changing it.
    /// </summary>
    internal static bool GetStartupFlag()
    {
        return Module1.gsh;
    }
    
    /// <summary>
    /// With gsd at 0, OnUnloadEvent returns without doing anything until gsd becomes nonzero again.
    /// </summary>
    internal static void ResetLoadCount()
    {
        Module1.gsd = 0;
    }
    
    /// <summary>
    /// Clearing gsb re-arms the one-shot Interlocked.Exchange check in OnUnloadEvent.
    /// </summary>
    internal static void ResetShutdownGuard()
    {
        Module1.gsb = 0;
    }
    
    internal static void ResetInitializedFlag()
    {
        Module1.grs = false;
    }
    
    /// <summary>
    /// This method and the reset methods around it each return one Progress.State field to
    /// Uninitialized and touch nothing else.
    /// </summary>
    internal static void ResetLoaderState()
    {
        Module1.grq = Progress.State.Uninitialized;
    }
    
    internal static void ResetUnloadState()
    {
        Module1.gry = Progress.State.Uninitialized;
    }
    
    internal static void ResetShutdownState()
    {
        Module1.gsg = Progress.State.Uninitialized;
    }
    
    internal static void ResetRegistrationState()
    {
        Module1.grv = Progress.State.Uninitialized;
    }
    
    /// <summary>
    /// Records the default-appdomain failure message on d before calling lmy, so the message is
    /// already in place while lmy runs.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport *d)
    {
        Module1.SetLoadFailureMessage((NativeModuleHandle *)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.lmy();
    }
    
    /// <summary>
    /// Sets the registration-stage message first, then attaches OnUnloadEvent through
    /// RegisterUnloadHandler, so the message is in place during that step.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RegisterUnloadEvents(LanguageSupport *d)
    {
        Module1.SetLoadFailureMessage((NativeModuleHandle *)d, "The C++ module failed to load during registration for the unload events.\n");
        Module1.RegisterUnloadHandler(new EventHandler(Module1.OnUnloadEvent));
    }
    
    /// <summary>
    /// Shared by OnUnloadEvent and HandleUnloadFailure so both reach _app_exit_callback through one
    /// path.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        Module1._app_exit_callback();
    }
    
    /// <summary>
    /// Runs _exit_callback, then clears gsf and gsi; _cexit and the reset of __native_startup_state
    /// happen only when gsm is set, and gsm is cleared with them so a second call skips _cexit.
    /// cookie is ignored and 0 is always returned.
    /// </summary>
    [SecurityCritical]
    internal static int OnProcessExit(void *cookie)
    {
        Module1._exit_callback();
        Module1.gsf = false;
        if (Module1.gsm)
        {
            Module1._cexit();
            Module1.__native_startup_state = __enative_startup_state.__uninitialized;
            Module1.gsm = false;
        }
        Module1.gsi = false;
        return 0;
    }
    
    /// <summary>
    /// Does the unload work at most once until gsb is reset: it needs a nonzero gsd, and
    /// Interlocked.Exchange lets only the caller that finds gsb at 0 proceed, even when events
    /// arrive concurrently.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnUnloadEvent(object source, EventArgs arguments)
    {
        if (Module1.gsd != 0 && Interlocked.Exchange(ref Module1.gsb, 1) == 0)
        {
            // gsj is decremented before the callback runs: from 2 it becomes 1 and lnp is skipped,
            // while the call that takes it from 1 to 0 also runs lnp; if RunAppExitCallback
            // throws, lnp does not run.
            bool isLastDomain = Interlocked.Decrement(ref Module1.gsj) == 0;
            Module1.RunAppExitCallback();
            if (isLastDomain)
            {
                Module1.lnp();
            }
        }
    }
    
    /// <summary>
    /// Performs the same decrement, exit callback and last-domain lnp call as OnUnloadEvent but
    /// without the gsd and gsb checks, so every call decrements gsj; innerException is not rethrown
    /// when these steps succeed.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void HandleUnloadFailure(LanguageSupport *d, Exception innerException)
    {
        try
        {
            bool isLastDomain = Interlocked.Decrement(ref Module1.gsj) == 0;
            Module1.RunAppExitCallback();
            if (isLastDomain)
            {
                Module1.lnp();
            }
        }
        catch (Exception ex)
        {
            // The original failure and the new one are combined and thrown through
            // ThrowNestedLoadException, which never returns.
            Module1.ThrowNestedLoadException(innerException, ex);
        }
    }
    
    /// <summary>
    /// Calls lnv on d viewed as a NativeModuleHandle and returns the same pointer, so it can be
    /// used inline where a LanguageSupport pointer is expected.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport *PrepareLanguageSupport(LanguageSupport *d)
    {
        Module1.lnv((NativeModuleHandle *)d);
        return d;
    }
    
    /// <summary>
    /// Passes d to lnw as a NativeModuleHandle; here, in PrepareLanguageSupport and in the
    /// SetLoadFailureMessage calls, the cast reinterprets the same address.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void FinalizeLanguageSupport(LanguageSupport *d)
    {
        Module1.lnw((NativeModuleHandle *)d);
    }
}
