/*
 * Picks the viewable that displays a content block, based on the block's type constant. Text
 * blocks get a text viewable, while picture and review blocks also get the surrounding blocks
 * container. An unrecognised type returns null.
 */
namespace RensaRix
{
    using com.evrerio.me.shared.events;
    using com.evrerio.me.client_modules.shared.gui;

    class ContentBlockViewableFactory
    {
        public static IViewable create(ContentBlock block, ContentBlocksViewable blocks)
        {
            switch (block.ContentBlockType)
            {
                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_TEXT_DOMINATED:
                    // The cast uses "as", so a block whose class does not match its type constant
                    // reaches the viewable as null.
                    return new TextContentBlockViewable(block as TextDominatedContentBlock);

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_PICTURE_DOMINATED:
                    return new PictureContentBlockViewable(block as PictureDominatedContentBlock, blocks);

                case com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_REVIEW:
                    return new ReviewContentBlockViewable(block as ReviewContentBlock, blocks);
            }

            return null;
        }
    }
}
