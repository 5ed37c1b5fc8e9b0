/*
 * Renders a ckeditor element as a textarea marked data-ckediter="true". Its text comes from Value
 * or from the asp-for model, and its name from Name or the model expression. It also sets both
 * per-request flags in HttpContext.Items, so later RenderFilesClientScripts calls in the same
 * request include the CKEditor script.
 */
using GBFilesClient.General;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace GBFilesClient.TagHelpers
{
    /// <summary>
    /// 渲染标签:
    ///   用法1: 独立 `&lt;ckeditor token="" value="{model.Content}"&gt; `
    ///   用法2: for `&lt;ckeditor token="" asp-for="@(model.Content)"&gt;&lt;/ckeditor&gt;`
    /// </summary>
    [HtmlTargetElement("ckeditor")]
    [HtmlTargetElement("ckeditor", Attributes = "token")]
    [HtmlTargetElement("ckeditor", Attributes = "asp-for")]
    public class CKEditTagHelper : TagHelper
    {
        protected IHtmlGenerator Generator { get; }

        public CKEditTagHelper(IHtmlGenerator generator)
        {
            this.Generator = generator;
        }

        /// <summary>
        /// Razor injects this instead of binding it from an attribute. Process needs it to reach
        /// HttpContext.Items.
        /// </summary>
        [HtmlAttributeNotBound]
        [ViewContext]
        public ViewContext ViewContext { get; set; }


        // 模型
        private const string ForAttributeName = "asp-for";
        [HtmlAttributeName(ForAttributeName)]
        public ModelExpression For { get; set; }

        public string Name { get; set; }

        public string Id { get; set; }

        public string Value { get; set; }

        private const string TokenAttributeName = "token";
        [HtmlAttributeName(TokenAttributeName)]
        public string Token { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // The flags affect only render calls made after this tag in the same request.
            ViewContext.HttpContext.Items[ItemTempKey.IsActiveCKEdit] = true;
            ViewContext.HttpContext.Items[ItemTempKey.IsActiveFilesManage] = true;

            output.TagName = "textarea";
            var builder = new TagBuilder("textarea");
            if (!string.IsNullOrEmpty(Token))
            {
                builder.Attributes.Add("Token", Token);
            }
            if (For != null)
            {
                // asp-for overrides any value attribute. A model that is not a string gives null,
                // so no content is set.
                Value = For.Model as string;
            }
            if (Value != null)
            {
                // SetContent HTML-encodes the text before writing it inside the textarea.
                output.Content.SetContent(Value);
            }
            // An explicit name wins over the model name. For example, asp-for="Content" with no
            // name gives name "Content".
            if (string.IsNullOrEmpty(Name) && For != null && !string.IsNullOrEmpty(For.Name))
            {
                Name = For.Name;
            }
            if (!string.IsNullOrEmpty(Name))
            {
                builder.Attributes.Add("Name", Name);
            }
            if (!string.IsNullOrEmpty(Id))
            {
                builder.Attributes.Add("Id", Id);
            }

            builder.Attributes.Add("data-ckediter", "true");


            //输出
            output.MergeAttributes(builder);
        }
    }
}
