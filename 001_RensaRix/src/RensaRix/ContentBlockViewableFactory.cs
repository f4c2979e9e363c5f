namespace RensaRix
{
    using com.evrerio.me.shared.events;
    using com.evrerio.me.client_modules.shared.gui;

    /// <summary>
    /// Maps a content block type code to its viewer.
    /// </summary>
    class ContentBlockViewableFactory
    {
        public static IViewable create(ContentBlock block, ContentBlocksViewable blocks)
        {
            switch (block.ContentBlockType)
            {
                case 2:
                    return new TextContentBlockViewable(block as TextDominatedContentBlock);

                case 3:
                    return new PictureContentBlockViewable(block as PictureDominatedContentBlock, blocks);

                case 1:
                    return new ReviewContentBlockViewable(block as ReviewContentBlock, blocks);
            }

            // Unknown type codes yield null, so callers must handle a missing viewer.
            return null;
        }
    }
}
