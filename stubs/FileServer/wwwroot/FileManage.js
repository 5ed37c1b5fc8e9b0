// Stand-in for the file server's script: once the page has loaded (and /ckeditor/ckeditor.js with it),
// each textarea that the <ckeditor> tag wrote becomes an editor.
window.addEventListener('load', function () {
    document.querySelectorAll('textarea[data-ckediter]').forEach(function (textarea) {
        CKEDITOR.replace(textarea);
    });
});
