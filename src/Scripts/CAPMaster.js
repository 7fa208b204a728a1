// Shared script of the academic pages (CAPMaster.master).

// Fits the shell's frame to the page it shows.
function ResizeIFrame() {
    if (window.frameElement != null && document.body != null)
        window.frameElement.style.height = (document.body.scrollHeight + 30) + 'px';
}

if (window.addEventListener) window.addEventListener('load', ResizeIFrame);
